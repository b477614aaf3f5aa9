// The start: plays the engine's part for the game's first scene (no scene file exists). It creates the scene's
// root objects with the game's own classes, sets the serialized fields the code reads, runs the engine stand-in's
// frame loop and reads typed commands from standard input, one a line:
//   tap <button> | type <text> | key <KeyCode> | click <x> <y> | drag <x1> <y1> <x2> <y2> | wait <seconds> | send <object> <method> [arg]
//   | show | quit
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BulkyPix.Unity;
using UnityEngine;

public static class Program
{
	const float StepAfterCommand = 1f;
	static readonly HashSet<InterfaceBase> s_shown = new HashSet<InterfaceBase>();
	static readonly FieldInfo s_view = typeof(InterfaceBase).GetField("m_graphicView", BindingFlags.NonPublic | BindingFlags.Instance);
	static readonly FieldInfo s_asset = typeof(InterfaceBase).GetField("m_assetName", BindingFlags.NonPublic | BindingFlags.Instance);

	static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--save") PlayerPrefs.SaveFolder = args[i + 1];
		Scene.Build();
		// The debug scene's mini-game launcher, drawn over the title.
		if (args.Contains("--launcher")) new GameObject("MainMenuGame").AddComponent<MainMenuGame>();
		Run(StepAfterCommand);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try { Command(line); }
			catch (Exception e) { Debug.LogException(e); }
			if (Application.quitRequested) { Console.WriteLine("the game quit"); break; }
		}
		PlayerPrefs.Save();
		return 0;
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "tap": Tap(arg); break;
		case "type": Input.inputString = arg; Run(Time.fixedDeltaTime); Input.inputString = ""; break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
			Input.SetKey(key, true); Run(Time.fixedDeltaTime); Input.SetKey(key, false); break;
		case "click":
			string[] xy = arg.Split(' ');
			Input.mousePosition = new Vector3(float.Parse(xy[0]), Screen.height - float.Parse(xy[1]), 0);
			Input.SetMouseButton(0, true); Run(Time.fixedDeltaTime); Input.SetMouseButton(0, false); break;
		case "drag": Drag(arg.Split(' ').Select(float.Parse).ToArray()); break;
		case "wait": Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return;
		case "show": Show(); return;
		case "send": Send(arg.Split(' ', 3)); break; // a message from outside the game (a web page's SendMessage)
		default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		Run(StepAfterCommand);
	}

	// Runs frames, printing the screens that open and close.
	static void Run(float seconds)
	{
		EngineLoop.Run(seconds);
		InterfaceBase[] open = Open();
		foreach (InterfaceBase screen in s_shown.Where(s => !open.Contains(s)).ToList())
		{
			Console.WriteLine("closed: " + Describe(screen));
			s_shown.Remove(screen);
		}
		foreach (InterfaceBase screen in open.Where(s => !s_shown.Contains(s)).Reverse())
		{
			s_shown.Add(screen);
			Console.WriteLine("opened: " + Describe(screen));
			string texts = string.Join(" | ", Texts(screen));
			if (texts.Length > 0) Console.WriteLine("  " + texts);
		}
	}

	// The open screens, top first: loading over popups over the HUD over menus, then the newest first; a queued popup
	// (not shown yet, its clip hidden) is not on screen.
	public static InterfaceBase[] Open()
	{
		return UnityEngine.Object.FindObjectsOfType<InterfaceBase>()
			.Where(s => View(s) != null && View(s).activeInHierarchy && !(s is PopupBase && !s.guiMovieClip.Visible))
			.OrderByDescending(s => s is PopupBase ? 2 : s is MenuBase ? 0 : 1)
			.ThenByDescending(s => s.GetInstanceID()).ToArray();
	}

	static GameObject View(InterfaceBase screen)
	{
		return (GameObject)s_view.GetValue(screen);
	}

	static string Describe(InterfaceBase screen)
	{
		return screen.GetType().Name + " (" + s_asset.GetValue(screen) + ")";
	}

	// The texts set on a screen's clips, each named after the element that holds it.
	public static IEnumerable<string> Texts(InterfaceBase screen)
	{
		foreach (UMovieClipText text in View(screen).GetComponentsInChildren<UMovieClipText>(true))
			if (!string.IsNullOrEmpty(text.Text))
				yield return (text.name == "txt" && text.transform.parent != null ? text.transform.parent.name : text.name) + ": " + text.Text;
	}

	static void Show()
	{
		if (MEMenu.pageActive != null)
			Console.WriteLine("page " + MEMenu.pageActive.name + ": " + string.Join(" | ", MEMenu.pageActive.m_elementsList.Select(e => e.type + " " + e.name + " " + e.rect + " " + e.dynamicText.TrimStart('\0'))));
		foreach (InterfaceBase screen in Open())
		{
			Console.WriteLine(Describe(screen));
			foreach (string text in Texts(screen)) Console.WriteLine("  " + text);
			Console.WriteLine("  buttons: " + string.Join(" ", View(screen).GetComponentsInChildren<GUIButton>(true).Select(b => b.buttonName + (b.Visible ? "" : "(hidden)")).Distinct()));
		}
		// The coop's chickens (the creation egg left out) and the player's money.
		if (ChickenManager.Instance != null)
			Console.WriteLine("coop: " + string.Join(", ", ChickenManager.Instance.m_chickenList.Where(c => !c.IsACreationEgg()).Select(c =>
				$"{c.m_name} (id {c.ID}, {c.CATEGORY}, level {c.LEVEL}, xp {c.m_stats[ChickenStat.xp]}, HP {c.m_stats[ChickenStat.HP]}, strength {c.m_stats[ChickenStat.strength]}, "
				+ $"stamina {c.m_stats[ChickenStat.stamina]}, evolved {c.HasAlreadyEvolved(c.CATEGORY)}, beak {c.m_typeBeak}, rip {c.m_stats[ChickenStat.rip]})"))
				+ $" | feathers {ChickenManager.GetLowMoney()}, eggs {ChickenManager.GetHighMoney()}");
	}

	// Delivers a message to a scene object by name, as the engine does for an outside caller, and prints its answer.
	static void Send(string[] words)
	{
		GameObject target = GameObject.Find(words[0]);
		if (target == null) { Console.WriteLine("no object " + words[0]); return; }
		target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
		if (GameObject.lastMessageResult != null) Console.WriteLine("  returned: " + GameObject.lastMessageResult.ToString().Replace("\n", " | "));
	}

	// A touch pressed at x1 y1 (GUI coordinates) that moves to x2 y2 over ten frames and lifts there.
	static void Drag(float[] p)
	{
		Vector2 from = new Vector2(p[0], Screen.height - p[1]), to = new Vector2(p[2], Screen.height - p[3]);
		for (int i = 0; i <= 10; i++)
		{
			Input.SetTouches(new Touch { position = Vector2.Lerp(from, to, i / 10f), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			Run(Time.fixedDeltaTime);
		}
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
	}

	// Presses and releases a button of the top open screen through the calls the picking makes.
	static void Tap(string name)
	{
		InterfaceBase screen = Open().FirstOrDefault();
		if (screen == null) { Console.WriteLine("no screen is open"); return; }
		// A mini-game's button is pressed as its own hit test presses it once the pointer is on it.
		MiniGameButton gameButton = View(screen).GetComponentsInChildren<MiniGameButton>(true).FirstOrDefault(b => b.name == name);
		if (gameButton != null) { gameButton.SendMessage("OnPressed"); return; }
		GUIButton button = View(screen).GetComponentsInChildren<GUIButton>(true).FirstOrDefault(b => b.buttonName == name);
		// A button the screen made after its InitButtons pass (a blank element looked up late) is wired now.
		if (button == null || !(bool)typeof(GUIButton).GetField("m_mouseUpListener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button))
		{
			UMovieClipBase element = button != null ? button.GetComponent<UMovieClipBase>() : screen.guiMovieClip.FindByTag(name);
			button = element.GetComponent<GUIButton>() ?? element.gameObject.AddComponent<GUIButton>();
			button.rootMovieClip = screen.guiMovieClip;
			button.menu = screen.guiType;
			typeof(InterfaceBase).GetMethod("InitButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { button });
		}
		button.On();
		button.MouseDown();
		Run(Time.fixedDeltaTime);
		button.Off();
		button.MouseUp();
	}
}
