// The start's part of the first scene: the root objects the game's code looks up, created with the game's own
// classes in an order that lets every Awake find what it needs, and the serialized fields the code dereferences.
using System;
using System.Reflection;
using BulkyPix.Unity;
using UnityEngine;

public static class Scene
{
	static GameObject s_prefabs;
	/// <summary>Creates the first scene; the title screen opens on the first frames.</summary>
	public static void Build()
	{
		Resources.MissingPrefab = MissingView;
		UMovieClip.OnPlaceholderCreated = element => { if (element.name.StartsWith("btn_")) element.gameObject.AddComponent<GUIButton>(); };

		// GUIManager.Awake (inside CFMain.Awake) needs an active camera tagged "BulkyCamera".
		Activate(Make("BulkyCamera", "BulkyCamera", typeof(Camera)));
		Activate(Make("Main Camera", "MainCamera", typeof(Camera), typeof(MEView)));

		// MEngine before anything reads MEProfile, HttpRequests or the device type.
		Activate(Make("MEngine", null, typeof(MEngine), typeof(MEProfile)));
		Activate(Make(Const.BEEngine_NAME, null));

		// The view containers the screens are placed under, with their managers.
		GameObject views = Make("InterfaceView", null, typeof(InterfaceView));
		Make("BEMenu", null, typeof(MenuManager)).transform.parent = views.transform;
		Make("BEPopup", null, typeof(PopupManager)).transform.parent = views.transform;
		Make("BEHud", null, typeof(HudManager)).transform.parent = views.transform;
		Make("BELoading", null, typeof(LoadingManager)).transform.parent = views.transform;
		MenuManager menus = views.GetComponentsInChildren<MenuManager>(true)[0];
		// The two fighters' displayers face each other; the fight page shows them (inactive until then).
		menus.m_chickenDisplayerPlayer = Activate(Make("ChickenDisplayerPlayer", null, typeof(ChickenGraphicsSWF)));
		menus.m_chickenDisplayerOpponent = Activate(Make("ChickenDisplayerOpponent", null, typeof(ChickenGraphicsSWF)));
		ChickenGraphicsSWF player = menus.m_chickenDisplayerPlayer.GetComponent<ChickenGraphicsSWF>();
		ChickenGraphicsSWF opponent = menus.m_chickenDisplayerOpponent.GetComponent<ChickenGraphicsSWF>();
		player.m_opponent = opponent;
		opponent.m_opponent = player;
		opponent.opponent = true;
		menus.m_chickenDisplayerPlayer.SetActive(false);
		menus.m_chickenDisplayerOpponent.SetActive(false);
		foreach (Transform child in views.transform) Activate(child.gameObject);
		Activate(views);

		// MEMenu and the pages whose names the code hands to GUIManager.GotoMenu; their Awake runs with MEMenu's.
		GameObject menu = Make("MEMenu", "MEMenu", typeof(MEMenu));
		menu.GetComponent<MEMenu>().m_startPage = "Title";

		// The scene's BEScene before CFMain, whose GUIManager finds it by name (else makes a second one, which outside
		// callers' messages to BEScene reach).
		Activate(Make("BEScene", Const.BEScene_TAG, typeof(RayCastManager), typeof(PickingContext), typeof(BulkyFacebook)));
		// CFMain before ChickenManager, whose Awake subscribes to it.
		GameObject cfMain = Make("ChickenFight", null, typeof(CFMain));
		CFMain main = cfMain.GetComponent<CFMain>();
		main.m_authenticatedPage = Page(menu, "Poulailler");
		main.m_createAccountPage = Page(menu, "CreateUser");
		main.m_LoginPage = Page(menu, "ConnectionPage");
		main.m_create_associate_fb_account = main.m_create_associate_mobile_fb_account = Page(menu, "CreateAssociate");
		Activate(cfMain);

		GameObject game = Make("Game", null, typeof(ChickenClipsProvider), typeof(ChickenManager), typeof(ChickenFight), typeof(SelectOpponent),
			typeof(ChickenTutorials), typeof(FriendsManager), typeof(ChickenPillManager), typeof(ChickenAccessoryManager), typeof(ChickenPayment),
			typeof(MEInAppPurchase), typeof(MEAds), typeof(ChickenCommunity), typeof(MEColorManager));
		// The chicken models are art that is missing: blank movie-clip prefabs stand in for them.
		ChickenClipsProvider clips = game.GetComponent<ChickenClipsProvider>();
		foreach (FieldInfo field in typeof(ChickenClipsProvider).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (field.FieldType == typeof(GameObject))
			{
				GameObject model = BlankPrefab(field.Name.TrimStart('_'));
				model.AddComponent<Timeline>();
				field.SetValue(clips, model);
			}
		ChickenFight fight = game.GetComponent<ChickenFight>();
		fight.m_mainPage = Page(menu, "Main");
		fight.m_loadingPage = Page(menu, "Chargement");
		fight.m_loadingFightPage = Page(menu, "ChargementCombat");
		fight.m_fightingPage = Page(menu, "FightingPage");
		fight.m_needCreationChicken = Page(menu, "Evolution");
		SelectOpponent opponents = game.GetComponent<SelectOpponent>();
		opponents.m_fightManager = fight;
		opponents.m_loadingPage = fight.m_loadingPage;
		game.GetComponent<ChickenTutorials>().m_challengeFriendPage = Page(menu, "ChallengeFriends");
		GameObject bluetooth = Make("BluetoothFight", null, typeof(BluetoothFight));
		bluetooth.GetComponent<BluetoothFight>().m_selection = Page(menu, "ChickenBTConnection");
		bluetooth.GetComponent<BluetoothFight>().m_challenge = Page(menu, "ChickenBTChallenge");
		bluetooth.GetComponent<BluetoothFight>().m_outPage = fight.m_mainPage;
		Activate(game);
		Activate(bluetooth);
		GameObject ads = Activate(Make("ads", null, typeof(ChickenAds)));
		// A legacy page, reached by name ("Options" is no Bulky menu): a title, and a button whose action asks
		// for the daily offer walls.
		MEPage options = Page(menu, "Options");
		options.m_elementsList.Add(new MEGUIElement("_Options", new Rect(412, 200, 200, 40)) { type = ELEMENT_TYPE_t.TEXT });
		MEGUIElement daily = new MEGUIElement("_DailyGift", new Rect(412, 300, 200, 50));
		daily.actions.Add(new MEAction(ads.GetComponent<ChickenAds>()) { method = typeof(ChickenAds).GetMethod("showDailyOfferwalls") });
		options.m_elementsList.Add(daily);
		Activate(menu);
	}

	// The game's views are prefabs under Models/; without art each is a blank movie clip named after its file.
	// The run mini-game's terrain is missing too: blank terrain data is flat ground.
	static UnityEngine.Object MissingView(string path)
	{
		if (path == "Minigame1TerrainData") return new TerrainData { name = path };
		return path.StartsWith("Models/") ? BlankPrefab(System.IO.Path.GetFileName(path)) : null;
	}

	// A prefab without art: a blank movie clip, kept under an inactive holder as an asset is kept out of the scene.
	static GameObject BlankPrefab(string name)
	{
		if (s_prefabs == null) { s_prefabs = new GameObject("Prefabs"); s_prefabs.SetActive(false); }
		GameObject prefab = new GameObject(name);
		prefab.transform.parent = s_prefabs.transform;
		prefab.AddComponent<UMovieClip>();
		ViewArt.Place(prefab);
		return prefab;
	}

	// An inactive object with its components; Awake waits for Activate, as for a scene being loaded.
	static GameObject Make(string name, string tag, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (tag != null) go.tag = tag;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	// A scene's serialized fields are never null: unset strings are empty and unset arrays have no element.
	static GameObject Activate(GameObject go)
	{
		foreach (Component component in go.GetComponents<Component>())
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.GetValue(component) == null && (field.FieldType == typeof(string) || field.FieldType.IsArray))
					field.SetValue(component, field.FieldType == typeof(string) ? "" : Array.CreateInstance(field.FieldType.GetElementType(), 0));
		go.SetActive(true);
		return go;
	}

	static MEPage Page(GameObject menu, string name)
	{
		Transform existing = menu.transform.Find(name);
		if (existing != null) return existing.GetComponent<MEPage>();
		GameObject page = Make(name, null, typeof(MEPage));
		page.transform.parent = menu.transform;
		Activate(page);
		return page.GetComponent<MEPage>();
	}
}

// The chicken models' animations are art that is missing: as a model's timeline would, the state it is set to
// (or rewound in) plays its clip for a second; the fight replay waits for the strikes' animations to end.
public class Timeline : MonoBehaviour
{
	static AnimationClip s_second;
	int m_state = -1;

	void LateUpdate()
	{
		UMovieClip root = GetComponent<UMovieClip>();
		if (root.CurrentState == m_state && root.AnimationTime != 0) return;
		m_state = root.CurrentState;
		root.SetAnimationTime(1);
		if (m_state >= ChickenClips.CLIP_TAG.Length) return;
		GameObject state = root.FindByTag(ChickenClips.CLIP_TAG[m_state]).gameObject;
		Animation animation = state.GetComponent<Animation>() ?? state.AddComponent<Animation>();
		animation.clip = s_second ?? (s_second = new AnimationClip { name = "state", length = 1, wrapMode = WrapMode.Once });
		animation.Stop();
		animation.Play();
	}
}
