// The start's part of the first scene: the root objects the game's code looks up, created with the game's own
// classes in an order that lets every Awake find what it needs, and the serialized fields the code dereferences.
using System;
using UnityEngine;

static class Scene
{
	public static void Build()
	{
		// GUIManager.Awake (inside CFMain.Awake) needs an active camera tagged "BulkyCamera".
		GameObject bulkyCamera = new GameObject("BulkyCamera", typeof(Camera));
		bulkyCamera.tag = "BulkyCamera";
		GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<MEView>();

		// MEngine before anything reads MEProfile, HttpRequests or the device type.
		GameObject engine = new GameObject("MEngine");
		engine.AddComponent<MEngine>();
		engine.AddComponent<MEProfile>();
		new GameObject(Const.BEEngine_NAME);

		// The view containers the screens are placed under, with their managers.
		GameObject views = new GameObject("InterfaceView");
		foreach (string name in new[] { "BEMenu", "BEPopup", "BEHud", "BELoading" })
			new GameObject(name).transform.parent = views.transform;
		views.AddComponent<InterfaceView>();
		GameObject.Find("BEMenu").AddComponent<MenuManager>();
		GameObject.Find("BEPopup").AddComponent<PopupManager>();
		GameObject.Find("BEHud").AddComponent<HudManager>();
		GameObject.Find("BELoading").AddComponent<LoadingManager>();
		MenuManager.instance.m_chickenDisplayerPlayer = Displayer("ChickenDisplayerPlayer");
		MenuManager.instance.m_chickenDisplayerOpponent = Displayer("ChickenDisplayerOpponent");

		// CFMain before ChickenManager, whose Awake subscribes to it.
		GameObject scene = new GameObject("BEScene");
		scene.tag = Const.BEScene_TAG;
		CFMain main = new GameObject("ChickenFight").AddComponent<CFMain>();
		scene.AddComponent<RayCastManager>();
		scene.AddComponent<PickingContext>();
		scene.AddComponent<BulkyFacebook>();

		// MEMenu and the pages whose names the code hands to GUIManager.GotoMenu.
		GameObject menu = new GameObject("MEMenu");
		menu.tag = "MEMenu";
		menu.AddComponent<MEMenu>().m_startPage = "Title";
		main.m_authenticatedPage = Page(menu, "Poulailler");
		main.m_createAccountPage = Page(menu, "CreateUser");
		main.m_LoginPage = Page(menu, "ConnectionPage");
		main.m_create_associate_fb_account = main.m_create_associate_mobile_fb_account = Page(menu, "CreateAssociate");

		GameObject game = new GameObject("Game");
		game.AddComponent<ChickenClipsProvider>();
		game.AddComponent<ChickenManager>();
		ChickenFight fight = game.AddComponent<ChickenFight>();
		fight.m_mainPage = Page(menu, "Main");
		fight.m_loadingPage = Page(menu, "Chargement");
		fight.m_loadingFightPage = Page(menu, "ChargementCombat");
		fight.m_fightingPage = Page(menu, "FightingPage");
		fight.m_needCreationChicken = Page(menu, "Evolution");
		SelectOpponent opponents = game.AddComponent<SelectOpponent>();
		opponents.m_fightManager = fight;
		opponents.m_loadingPage = fight.m_loadingPage;
		game.AddComponent<ChickenTutorials>().m_challengeFriendPage = Page(menu, "ChallengeFriends");
		game.AddComponent<FriendsManager>();
		game.AddComponent<ChickenPillManager>();
		game.AddComponent<ChickenAccessoryManager>();
		game.AddComponent<ChickenPayment>();
		game.AddComponent<MEInAppPurchase>();
		game.AddComponent<MEAds>();
		game.AddComponent<ChickenCommunity>();
		BluetoothFight bluetooth = new GameObject("BluetoothFight").AddComponent<BluetoothFight>();
		bluetooth.m_selection = Page(menu, "ChickenBTConnection");
		bluetooth.m_challenge = Page(menu, "ChickenBTChallenge");
		bluetooth.m_outPage = fight.m_mainPage;
		new GameObject("ads").AddComponent<ChickenAds>();
	}

	static GameObject Displayer(string name)
	{
		GameObject displayer = new GameObject(name);
		displayer.AddComponent<ChickenGraphicsSWF>();
		return displayer;
	}

	static MEPage Page(GameObject menu, string name)
	{
		Transform existing = menu.transform.Find(name);
		if (existing != null) return existing.GetComponent<MEPage>();
		GameObject page = new GameObject(name);
		page.transform.parent = menu.transform;
		return page.AddComponent<MEPage>();
	}
}
