/*
 * Displays one Chicken model by driving a ChickenClips rig attached to this GameObject. SetChicken
 * rebuilds the rig when the category or head-only mode changes, then applies accessories, body
 * parts and colours from the model and starts the stand animation. Temporary accessories and
 * appearances can be previewed on top and are undone by InitChickenFromModel, which re-reads the
 * model. The animation helpers map ChickenClips.STATE values to the root clip's state index and
 * the states array. Methods that touch m_chickenClips do so without a null check; Release, also
 * called on destroy, drops the rig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BulkyPix.Unity;
using System;

public class ChickenViewer : MonoBehaviour
{
    
    /// <summary>
    /// Rig built by ChickenClips.GetChickenClips for this object; null until a non-null chicken is
    /// set, and null again after Release.
    /// </summary>
    private ChickenClips            m_chickenClips;
    private Chicken                 m_currentChicken;
    private bool                    m_headOnly;
    /// <summary>
    /// True while a preview from SetTempAccessorie is applied; the non-egg path of
    /// InitChickenFromModel clears it.
    /// </summary>
    private bool                    m_hasTempAccessory;
    
    
    /////////////////////
    // ZONE CALLS UNITY
    /////////////////////
    
    public virtual void OnDestroy()
    {
        Release();
    }
    
    /////////////////////
    // ZONE METHOD
    /////////////////////
    
    public void Release()
    {
        // The rig is released before the field is nulled; a second call does nothing because the
        // field is then null.
        if(m_chickenClips!=null)
            m_chickenClips.Release();
        m_chickenClips = null;
    }
    
    /// <summary>
    /// Applies parent and position, then the chicken, then the layer. SetLayer changes only this
    /// GameObject's layer, not its children's.
    /// </summary>
    public void SetParameters(Chicken _chickenToShow, Transform _chickenParent, Vector3 _chickenPosition, int _layer, bool _headOnly=false, bool _miniHead=true, float _offsetZ=-10)
    {
        SetPosition(_chickenParent,_chickenPosition,_offsetZ);
        SetChicken(_chickenToShow,_headOnly,_miniHead);
        SetLayer(_layer);
    }
	
	public void SetPosition(Transform _chickenParent, Vector3 _chickenPosition, float _offsetZ=-10)
    {
        // The world position is set under the new parent, then local z is replaced by _offsetZ, so
        // only x and y follow _chickenPosition; with the default the viewer sits at local z -10.
        transform.parent = _chickenParent;
        transform.position = _chickenPosition;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, _offsetZ);
    }
	
	public void SetLayer(int _layer)
	{
        gameObject.layer =_layer;
	}
	
	public void SetChicken(Chicken _chickenToShow, bool _headOnly=false, bool _miniHead=true)
	{
		m_currentChicken=_chickenToShow;
        m_headOnly=_headOnly;
        
        string name="noChicken";
        if(_chickenToShow!=null)
            name=_chickenToShow.m_name;
        
		gameObject.name=name;
		
        // A null chicken drops the rig and stops here, after the object has been renamed
        // "noChicken".
        if(m_currentChicken==null){
            Release();
            return;
        }
		
		// Only a change of category or head-only mode rebuilds the rig; switching between two
		// chickens of the same category keeps it and re-applies parts and colours.
		if(m_chickenClips==null || m_chickenClips.category != m_currentChicken.CATEGORY || m_chickenClips.headOnly != _headOnly)
		{
			Release();
            m_chickenClips = ChickenClips.GetChickenClips(gameObject,m_currentChicken.CATEGORY,_headOnly);
		}
        
        InitChickenFromModel();
		
		playAnim(ChickenClips.STATE.STAND);
        
        SetFireFXVisible(false);
        
        // Scale resets to 0.7 (mini head) or 1 on each axis while each axis keeps its sign, so a
        // flipped viewer stays flipped: x -1 becomes -0.7. An axis at exactly 0 counts as
        // positive.
        if(_headOnly && _miniHead)
            gameObject.transform.localScale = new Vector3(0.7f*(gameObject.transform.localScale.x>0f?1f:-1f), 0.7f*(gameObject.transform.localScale.y>0f?1f:-1f), 1f*(gameObject.transform.localScale.z>0f?1f:-1f));
        else
            gameObject.transform.localScale = new Vector3(1f*(gameObject.transform.localScale.x>0f?1f:-1f), 1f*(gameObject.transform.localScale.y>0f?1f:-1f), 1f*(gameObject.transform.localScale.z>0f?1f:-1f));
	}
    
    /// <summary>
    /// Inits the chicken from model.
    /// </summary>
    public void InitChickenFromModel()
    {
        // Eggs have no accessories or parts, so only their colour is applied.
        if(m_currentChicken.CATEGORY==Category.EGG)
        {
            InitColors();
            return;
        }
        
        int armorId = m_currentChicken.GetActualAccessory(typeAccessory.ARMOR);
        int helmetId = m_currentChicken.GetActualAccessory(typeAccessory.HELMET);
        // With no weapon the frame is -1, which SetAllClipToIndex turns into hiding every weapon
        // clip.
        int weapondFrame = m_currentChicken.actualWeapon != null ? m_currentChicken.actualWeapon.m_frame : -1;
		SetAllClipToIndex(m_chickenClips.weapon, weapondFrame);
        m_chickenClips.AttachArmors(ChickenAccessoryManager.GetFrameForAccessorieById(armorId));
        m_chickenClips.AttachHelmets(ChickenAccessoryManager.GetFrameForAccessorieById(helmetId));
        m_chickenClips.AttachWattles(m_currentChicken.m_typeBeak);
		m_chickenClips.AttachFoot(m_currentChicken.m_typePaws);
        m_chickenClips.AttachCombs(m_currentChicken.m_typeComb);
        InitColors();
        m_hasTempAccessory = false;
    }

    public void InitColors()
    {
        if(m_currentChicken.CATEGORY==Category.EGG)
        {
            // For eggs, every UMovieClipElement under the root, inactive ones included, takes the
            // skin colour.
            UMovieClipElement[] umces = m_chickenClips.rootClip.GetComponentsInChildren<UMovieClipElement>(true);
            if(umces.Length>0)
            {
                foreach(UMovieClipElement umce in umces) {
                    umce.Color=m_currentChicken.SkinColor;
                }
            }
        }
        else
        {
            Color SkinColor_ = m_currentChicken.SkinColor;
            Color CombColor_ = m_currentChicken.CombColor;
            Color PawsColor_ = m_currentChicken.PawsColor;
            Color BeakColor_ = m_currentChicken.BeakColor;
            Color EyesColor_ = m_currentChicken.EyesColor;
            // Slot order is skin 0, comb 1, beak 2, paws 3, eyes 4; SetTempAppearence and
            // onBlickRed use the same indices.
            Color[] chickenColors = {SkinColor_,CombColor_ , BeakColor_ , PawsColor_ , EyesColor_};
            for(int i = 0 ; i < chickenColors.Length ; i ++)
            {
                m_chickenClips.SetColor(i , chickenColors[i]);
            }
        }
    }
    	
    private void SetAllClipToIndex(UMovieClipBase[] _tabClip, int _index, bool _invisible=true)
    {
		// With _invisible true, a negative index hides the clips; with false it is clamped to 0,
		// so -1 shows state 0.
		int useIndex;
		if(_invisible)
		{
			useIndex=_index;
		}
		else
		{
			useIndex=Math.Max(0, _index);
		}
		foreach(UMovieClip mc in _tabClip)
		{
			// foreach casts each element to UMovieClip; null entries are skipped.
			if(mc==null) continue;
			if(useIndex<0)
			{
				mc.Visible=false;
			}
			else
			{
				mc.Visible=true;
				mc.SetState(useIndex);
			}
		}
	}
    
    public void SetTempAccessorie(typeAccessory _type, int _frame)
    {
        // An earlier preview is undone by re-applying the model first, so only one temporary
        // accessory shows at a time.
        if(HasTempAccessory)
            InitChickenFromModel();
        
        switch(_type)
        {
            case typeAccessory.ARMOR: {
                m_chickenClips.AttachArmors(_frame);
            }
            break;
            
            case typeAccessory.HELMET: {
                m_chickenClips.AttachHelmets(_frame);
            }
            break;
                
			case typeAccessory.WEAPON: {
                SetAllClipToIndex(m_chickenClips.weapon, _frame);
			}
            break;
        }
        
        // Set for any _type, including types the switch does not handle.
        m_hasTempAccessory = true;
    }
    
    public void SetTempAppearence(typeMember _type, int _frame)
    {
        // Swaps a body part frame and re-applies the model's colour to that part's slot (comb 1,
        // beak 2, paws 3). Unlike SetTempAccessorie, it does not set HasTempAccessory.
        switch(_type)
        {
            case typeMember.BEAK: {
                m_chickenClips.AttachWattles(_frame);
                m_chickenClips.SetColor(2 , m_currentChicken.BeakColor);
            }
            break;
            
            case typeMember.COMB: {
                m_chickenClips.AttachCombs(_frame);
                m_chickenClips.SetColor(1 , m_currentChicken.CombColor);
            }
            break;
                
            case typeMember.PAWS: {
                m_chickenClips.AttachFoot(_frame);
                m_chickenClips.SetColor(3 , m_currentChicken.PawsColor);
            }
            break;
        }
    }
	
	public void Flip ()
	{
		// Negates this GameObject's x scale, so it toggles on each call; SetFlipped instead sets
		// the sign on the root clip's transform.
		gameObject.transform.localScale=new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y,gameObject.transform.localScale.z);
	}
	
	public bool IsHeadOnly {
		get {
			// Refreshes the cached flag from the rig when one exists; after Release it returns the
			// last value stored.
			if(m_chickenClips!=null)
                m_headOnly = m_chickenClips.headOnly;
			return m_headOnly;
		}
	}
	
	public UMovieClip GetMovieClip()
	{
		return m_chickenClips.rootClip;
	}
	
	public string GetAnimationName(ChickenClips.STATE _animId)
	{
		int id = (int)_animId;
		return ChickenClips.ANIMATIONS[id];
	}
	
    public string GetAnimationMovieClipName(ChickenClips.STATE _animId)
    {
		int id = (int)_animId;
		return ChickenClips.CLIP_TAG[id];
    }
    
	public ChickenClips.STATE GetAnimationId(string _animationName)
	{
		// An unknown name makes FindIndex return -1, which is cast to a STATE value of -1.
		int index=Array.FindIndex(ChickenClips.ANIMATIONS, delegate(string s) {
					return s.Equals (_animationName);
				});
		return (ChickenClips.STATE)index;
	}

	/// <summary>
	/// Returns the position of the hand of currently played animation
	/// </summary>
	public Vector3 GetCurrentWeaponPosition()
	{
		// get movieclip currently played
		UMovieClip clip=GetCurrentAnimationMovieClip();
		// get child movieclip that represent the hand
		UMovieClip clipHand=clip.FindByTag(ChickenClips.MC_WEAPON) as UMovieClip;
		// sore his position
		return clipHand.transform.position; 
	}
	
	public UMovieClip GetCurrentAnimationMovieClip()
	{
		// The root clip's current state index is used directly as an index into states, so the two
		// must stay aligned.
		int currentAnimID=m_chickenClips.rootClip.CurrentState;
		return m_chickenClips.states[currentAnimID];
	}

	
	public float GetCurrentAnimationLength()
	{
        int currentAnimID=m_chickenClips.rootClip.CurrentState;
        UMovieClip clip=m_chickenClips.states[currentAnimID];
		return Utils.GetUpperAnimationTime(clip.gameObject);
	}
	
	public void SetFlipped(bool _flipped = true)
	{
		Vector3 scaleRoot=m_chickenClips.rootClip.transform.localScale;
		// Sets the sign rather than toggling, so two calls with true still leave the root flipped.
		scaleRoot.x=Math.Abs(scaleRoot.x)*(_flipped?-1:1);
		m_chickenClips.rootClip.transform.localScale=scaleRoot;
	}
	
	public ChickenClips.STATE GetCurrentState()
	{
		return (ChickenClips.STATE)GetMovieClip().CurrentState;
	}
    
    public void playAnim(ChickenClips.STATE _state)
    {
        // Requesting the state already playing rewinds and replays it; a different state goes
        // through SetState.
        if(GetMovieClip().CurrentState==(int)_state){
            GetMovieClip().Rewind();
            GetMovieClip().Play();
        }else{
            GetMovieClip().SetState((int)_state);
        }
    }
	
	public void Pause(bool toPause)
	{
		UMovieClip clip=GetCurrentAnimationMovieClip();
		Utils.EnableAnimationRecursively(clip.gameObject, !toPause);
	}
	
	public int GetAttackHitFrame(ChickenClips.STATE _state)
	{
		// Hit frames are stored from ATTACK_HAND onward, so only attack states at or after it are
		// valid; ATTACK_HAND itself reads index 0.
		return ChickenClips.ATTACK_HIT_FRAME[(int)_state-(int)ChickenClips.STATE.ATTACK_HAND];
	}
    public void SetAttackFxVisible(bool _visible)
    {
    }

    public void SetFireFXVisible(bool _visible)
    {
        // Shows or hides every fire FX clip; SetChicken hides them each time a chicken is set.
        foreach(UMovieClip clip in m_chickenClips.fxFire)
            clip.Visible=_visible;
    }
    
    public IEnumerator onBlickRed()
    {
        // Colours come from the model, not from the clips, so the restore always returns to model
        // colours even if blinks overlap. Despite the local names, the array puts the beak colour
        // in slot 2 and paws in slot 3, matching InitColors.
        Color body = m_currentChicken.SkinColor;
        Color comb = m_currentChicken.CombColor;
        Color beak = m_currentChicken.PawsColor;
        Color beard = m_currentChicken.BeakColor;
        Color eyes = m_currentChicken.EyesColor;
        Color[] colors = {body, comb, beard,beak, eyes};
        for(int i=0;i<colors.Length;i++)
        {
            m_chickenClips.SetColor(i , Color.red);
        }
        // All five slots stay red for 0.2 seconds of scaled game time.
        yield return new WaitForSeconds(.2f);
        for(int i=0;i<colors.Length;i++)
        {
            m_chickenClips.SetColor(i , colors[i]);
        }
    }
	
    public void BlinkRed()
    {
        // Started by name, so it runs on this MonoBehaviour and can be stopped by name.
        StartCoroutine("onBlickRed");
    }
    public bool HasTempAccessory {
        get { return this.m_hasTempAccessory; }
    }
}
