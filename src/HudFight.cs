/*
 * Runs the fight HUD's two player panels, indexed by SIDE. Each panel has a name text, a life bar,
 * a chicken head viewer placed near a hidden placeholder clip, and a row of weapon icons.
 * InitInterface finds the panel clips and creates the bars and viewers. Reset reads those arrays
 * to refill both panels from two chickens, so it depends on InitInterface having run. AddWeapon
 * and RemoveWeapon change one side's icon list during the fight and lay out its row again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs the weapon type id, which RemoveWeapon matches on, with the instantiated icon object that
/// is destroyed on removal.
/// </summary>
public class WeaponIcon
{
	public int type;
	public GameObject view;

	public WeaponIcon(int _type, GameObject _view)	{type = _type; view = _view;}
}

public class HudFight : HudBase
{
	public enum SIDE
	{
		SIDE_LEFT,
		SIDE_RIGHT,
		NB_SIDE,
	}
	
private const string MC_SIDE_LEFT = "mc_encart_player01";
private const string MC_SIDE_RIGHT = "mc_encart_player02";
private const string MC_GREEN_BAR = "mc_anim_contenu_jauge";
private const string MC_RED_BAR = "mc_anim_contenu_jauge_rouge";
private const string TAG_TXT_NAME = "_NamePoulet";

private const string MC_HEAD = "mc_fake_tete_poulet";
private const string MC_WEAPON_LEFT = "mc_weapons_prefab";
private const string MC_WEAPON_RIGHT = "mc_weapons";
private const string MC_WEAPON_PREFAB_ANIM = "mc_weapons";

private const float HEAD_OFFSET_X = -10; 
private const float HEAD_OFFSET_Y = -15;
private const float WEAPON_LINE_SIZE_X = 300;
private const int WEAPON_LINE_OPTIMAL_COUNT = 10;

	private GameObject m_weaponPrefab = null;

	private BulkyPix.Unity.UMovieClip[] m_layerClipTab = new BulkyPix.Unity.UMovieClip[(int)SIDE.NB_SIDE];
	private LifeBarBehavior[] m_lifeBarTab = new LifeBarBehavior[(int)SIDE.NB_SIDE];
	private BulkyPix.Unity.UMovieClip[] m_fakeHeadClipTab = new BulkyPix.Unity.UMovieClip[(int)SIDE.NB_SIDE];
	private BulkyPix.Unity.UMovieClip[] m_weaponClipTab = new BulkyPix.Unity.UMovieClip[(int)SIDE.NB_SIDE];
	private ChickenViewer[] m_headViewerTab = new ChickenViewer[(int)SIDE.NB_SIDE];

	/// <summary>
	/// One list per side, holding icons in display order; list order is layout order.
	/// </summary>
	private List<WeaponIcon>[] m_weaponList = new List<WeaponIcon>[(int)SIDE.NB_SIDE];

	public HudFight() : base(GUIConstants.HudType.Fight, "chicken_hud/mc_hud_prefab")
	{
		// The icon prefab is loaded once per HUD and instantiated for each icon in AddWeapon.
		m_weaponPrefab = Resources.Load("Models/1024x768/chicken_hud/CLIPS_mc_weapons_scale") as GameObject;
		
		for(int i = 0; i < (int)SIDE.NB_SIDE; i++)
		{
			m_weaponList[i] = new List<WeaponIcon>();
		}	
	}

	public override void SetParams(params object[] parameters)
	{
	}

	protected override void InitInterface()
	{
		m_layerClipTab[(int)SIDE.SIDE_LEFT] = guiMovieClip.FindByTag(MC_SIDE_LEFT) as BulkyPix.Unity.UMovieClip;
		m_layerClipTab[(int)SIDE.SIDE_RIGHT] = guiMovieClip.FindByTag(MC_SIDE_RIGHT) as BulkyPix.Unity.UMovieClip;
		
		m_weaponClipTab[(int)SIDE.SIDE_LEFT] = m_layerClipTab[(int)SIDE.SIDE_LEFT].FindByTag(MC_WEAPON_LEFT) as BulkyPix.Unity.UMovieClip;
		m_weaponClipTab[(int)SIDE.SIDE_RIGHT] = m_layerClipTab[(int)SIDE.SIDE_RIGHT].FindByTag(MC_WEAPON_RIGHT) as BulkyPix.Unity.UMovieClip;

		for(int i = 0; i < (int)SIDE.NB_SIDE; i++)
		{			
			m_fakeHeadClipTab[i] = m_layerClipTab[i].FindByTag(MC_HEAD) as BulkyPix.Unity.UMovieClip;
			
			// Both sides add their own LifeBarBehavior to the same GameObject, kept apart by their
			// slot in m_lifeBarTab.
			m_lifeBarTab[i] = gameObject.AddComponent<LifeBarBehavior>();
			m_lifeBarTab[i].SetBarClips(m_layerClipTab[i].FindByTag(MC_GREEN_BAR) as BulkyPix.Unity.UMovieClip, 
										m_layerClipTab[i].FindByTag(MC_RED_BAR) as BulkyPix.Unity.UMovieClip);
			
			GameObject headViewerGO = new GameObject();
			m_headViewerTab[i] = headViewerGO.AddComponent<ChickenViewer>();
	
			// The head placeholder clip is hidden; only its position is used later, by Reset.
			m_fakeHeadClipTab[i].Visible = false;
			
			// The right-side viewer gets a negative x scale, so its head is mirrored to face the
			// left one.
			float sideCoef = (i == (int)SIDE.SIDE_LEFT)? 1 : -1;
			m_headViewerTab[i].transform.localScale = new Vector3(m_headViewerTab[i].transform.localScale.x * sideCoef, 
																	m_headViewerTab[i].transform.localScale.y, 
																	m_headViewerTab[i].transform.localScale.z);
		}		
	}

	protected override void InitButton(GUIButton _button)
	{
		base.InitButton(_button);
		if (_button == null)
		{
			return;
		}
	}

	private bool OnStart(GUIButton _button)
	{
		CFMain.Instance.autoLogin(false);
		return true;
	}
	
	public void SetName(string _name, SIDE _side)
	{
		Utils.SetClipText(m_layerClipTab[(int)_side], TAG_TXT_NAME, _name);
	}
		
	public void SetLife(float _life, SIDE _side)
	{
		m_lifeBarTab[(int)_side].SetLife(_life, true);
	}
	
	public void Reset(Chicken _leftChicken, Chicken _rightChicken)
	{
		SetName(_leftChicken.m_name, SIDE.SIDE_LEFT);
		SetName(_rightChicken.m_name, SIDE.SIDE_RIGHT);

		for(int i = 0; i < (int)SIDE.NB_SIDE; i++)
		{
			Chicken chicken = ((i == (int)SIDE.SIDE_LEFT)? _leftChicken : _rightChicken);
		
			// On set et cache la barre de vie
			m_lifeBarTab[i].SetLife(1, false);
	
			if(m_weaponClipTab[i] != null)
			{
				m_weaponClipTab[i].Visible = false;
			}
			
			float sideCoef = (i == (int)SIDE.SIDE_LEFT)? 1 : -1;
			// The head is offset from its placeholder with x mirrored by side: (-10, -15) on the
			// left and (+10, -15) on the right.
			m_headViewerTab[i].SetParameters(chicken, gameObject.transform, 
											m_fakeHeadClipTab[i].transform.position +new Vector3(sideCoef * HEAD_OFFSET_X, HEAD_OFFSET_Y, 0), 16, true, false);
			
			// Icon objects from the previous fight are destroyed, then the list is cleared.
			foreach(WeaponIcon icon in m_weaponList[i])
			{
				Destroy(icon.view);
			}
			m_weaponList[i].Clear();
			// Called before actualWeapon and m_fightWeapons are read below.
			chicken.initFightWeaponUse();
			
			// An id of -1 adds no icon for the current weapon.
			if(chicken.actualWeapon.m_id != -1)
			{
				AddWeapon(chicken.actualWeapon.m_id, chicken.actualWeapon.m_frame, (SIDE)i, false);
			}
			
			int weaponCount = chicken.m_fightWeapons.Count;
			
			int currentAccFrame = 0;
			int currentAccId = 0;
			
			// Icons are added with layout off, and one UpdateWeaponsPosition call after the loop
			// places the whole row.
			for(int x = 0; x < weaponCount; x++)
			{
				currentAccId = chicken.m_fightWeapons[x];
				currentAccFrame = ChickenAccessoryManager.GetFrameForAccessorieById(currentAccId);
				AddWeapon(currentAccId, currentAccFrame, (SIDE)i, false);
			}			
			
			UpdateWeaponsPosition((SIDE)i);				
		}			
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();	
	}
	
	public void AddWeapon(int _weaponType, int _weaponFrame, SIDE _side, bool _updatePositions = true)
	{		
		// This method does not position the icon; with _updatePositions false it stays where it
		// was instantiated until UpdateWeaponsPosition runs.
		GameObject m_clipFeedItem = Instantiate(m_weaponPrefab) as GameObject;
			
		BulkyPix.Unity.UMovieClip _clip = m_clipFeedItem.GetComponent<BulkyPix.Unity.UMovieClip>() as BulkyPix.Unity.UMovieClip;
		
		BulkyPix.Unity.UMovieClip _clipWeapons = _clip.FindByTag(MC_WEAPON_PREFAB_ANIM) as BulkyPix.Unity.UMovieClip;
		_clipWeapons.SetState(_weaponFrame);
		
		m_weaponList[(int)_side].Add(new WeaponIcon(_weaponType, m_clipFeedItem));		

		m_clipFeedItem.transform.parent = transform;
					
		Utils.SetLayerRecursively(m_clipFeedItem, 16);
		
		if(_updatePositions)
		{
			UpdateWeaponsPosition(_side);	
		}
	}
	
	public void RemoveWeapon(int _weaponType, SIDE _side, bool _updatePositions = true)
	{
		// Only the first icon of that type is removed. When none matches, the row is still laid
		// out again if asked.
		int idx = m_weaponList[(int)_side].FindIndex(x => x.type == _weaponType);
		
		if(idx != -1)
		{
			Destroy(m_weaponList[(int)_side][idx].view);
			m_weaponList[(int)_side].RemoveAt(idx);
		}
		
		if(_updatePositions)
		{
			UpdateWeaponsPosition(_side);
		}
	}
	
	private void UpdateWeaponsPosition(SIDE _side)
	{
		int weaponCount = m_weaponList[(int)_side].Count;
		
		// Icons take the placeholder's full position, including y and z, and step along x: to the
		// right on the left side, to the left on the right side.
		Vector3 p = m_weaponClipTab[(int)_side].transform.position;
		float opx = p.x;
		float sideCoef = (_side == SIDE.SIDE_LEFT)? 1 : -1;
		
		// Spacing stays at 300 / 10 = 30 for up to ten icons, then shrinks so the row keeps 300
		// units. With 15 icons the spacing is 300 / 15 = 20, and the last icon sits 14 × 20 = 280
		// from the first.
		float sizex = WEAPON_LINE_SIZE_X / Mathf.Max(weaponCount, WEAPON_LINE_OPTIMAL_COUNT);
		
		for(int i = 0; i < weaponCount; i++)
		{
			p.x = opx + (i * sizex * sideCoef);
			m_weaponList[(int)_side][i].view.transform.position = p;
		}		
	}
}
