// The host: does Unity's part. It hands the game's scene and prefab builders (src/Scenes,
// src/Resources) to the engine stand-in, runs frames and feeds taps and clicks read from
// standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
	public static void Main(string[] args)
	{
		// Defaults are the Title scene and save.json in the working directory; without --seed the
		// random generator is left unseeded.
		string scene = "Title", save = "save.json";
		int? seed = null;
		// Arguments are read left to right: --save and --seed each consume the next argument, and
		// anything else names the starting scene, so the last bare argument wins. For example,
		// "Dream --seed 7" starts Dream with seed 7.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save") save = args[++i];
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
			else scene = args[i];
		}
		Start(scene, save, seed);
		// Each line of standard input is one command, and the loop ends at end of input; no frames
		// run between commands except those a command runs itself.
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	/// Registers the builders, opens the save file and loads the first scene.
	public static void Start(string scene, string save, int? seed = null)
	{
		// Engine state is cleared first, so Start can be called again to begin a fresh run.
		Engine.Reset();
		PlayerPrefs.FilePath = save;
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		// After every scene load the name is printed and the EventSystem object is looked up
		// again, because Reach consults this field and each scene builds its own EventSystem.
		Engine.SceneLoaded = name => { Console.WriteLine("scene " + name); eventSystem = GameObject.Find("EventSystem"); };
		// build order: 0 PreTitle, 1 Title, 2 Dream
		Engine.AddScene("PreTitle", PreTitleScene.Build);
		Engine.AddScene("Title", TitleScene.Build);
		Engine.AddScene("Dream", DreamScene.Build);
		Engine.AddScene("D_Guide", D_GuideScene.Build);
		Engine.AddScene("R_Bed", R_BedScene.Build);
		Engine.AddScene("R_Event", R_EventScene.Build);
		Engine.AddScene("Reality", RealityScene.Build);
		Engine.AddScene("R_Room", R_RoomScene.Build);
		Engine.AddScene("R_Work", R_WorkScene.Build);
		Engine.AddScene("R_Cook", R_CookScene.Build);
		Engine.AddScene("R_Table", R_TableScene.Build);
		Engine.AddScene("_RESET", _RESETScene.Build);
		Engine.AddScene("R_Sky", R_SkyScene.Build);
		Engine.AddPrefab("Effect/BlackOut", EffectPrefabs.WhiteOut);
		Engine.AddPrefab("Effect/WhiteOut", EffectPrefabs.WhiteOut);
		Engine.AddPrefab("UI/WhiteOut", EffectPrefabs.WhiteOut);
		Engine.AddPrefab("Effect/Dream", EffectPrefabs.Dream);
		Engine.AddPrefab("R_EventDrama/RD*", R_EventDrama.RD);
		Engine.AddPrefab("DataList/Reality/EmailList", RealityData.EmailList);
		Engine.AddPrefab("DataList/Reality/RealItemList", RealityData.RealItemList);
		Engine.AddPrefab("DataList/Reality/FoodList", RealityData.FoodList);
		Engine.AddPrefab("DataList/Reality/BaggageList*", RealityData.BaggageList);
		Engine.AddPrefab("UI/R_EffectRoot", RealityData.EffectRoot);
		Engine.AddPrefab("UI/ImgContainer", RealityData.ImgContainer);
		Engine.AddPrefab("Effect/Work", RealityData.Work);
		Engine.AddPrefab("Effect/Flash", RealityData.Flash);
		Engine.AddPrefab("DataList/ItemVoiceList*", DreamData.ItemVoiceList);
		Engine.AddPrefab("DataList/Ly/Map*", DreamData.Map);
		Engine.AddPrefab("DataList/Reality/PClist", DreamData.PClist);
		Engine.AddPrefab("DataList/Reality/CharmList", DreamData.CharmList);
		Engine.AddPrefab("MG/FieldMG", DreamData.FieldMG);
		Engine.AddPrefab("MG/EventMG", DreamData.EventMG);
		Engine.AddPrefab("FieldBackGround/FieldIMG*", DreamData.FieldIMG);
		Engine.AddPrefab("UI/WayAnime", DreamData.WayAnime);
		Engine.AddPrefab("FieldIcon/Icon*", DreamData.Icon);
		Engine.AddPrefab("Effect/ParaRect", DreamData.ParaRect);
		// The four emotion effects all use one builder.
		foreach (var emotion in new[] { "Anger", "Sad", "Empty", "Fear" })
			Engine.AddPrefab("Effect/" + emotion, DreamData.Emotion);
		// Drama takes the drama's name from the requested path, so this one registration serves
		// every EventDrama path.
		Engine.AddPrefab("EventDrama/*", EventDramas.Drama);
		Engine.AddPrefab("Effect/SelectPanel", EventDramas.SelectPanel);
		Engine.AddPrefab("MG/BattleMG", BattleData.BattleMG);
		Engine.AddPrefab("UI/EnemyBar", BattleData.EnemyBar);
		Engine.AddPrefab("DataList/EnemyList*", BattleData.EnemyList);
		Engine.AddPrefab("UI/R_LetterSubPanel", DeskPanels.Letter);
		Engine.AddPrefab("UI/R_SenRyuSubPanel", DeskPanels.Senryu);
		Engine.AddPrefab("UI/R_TansanSubPanel", DeskPanels.Tansan);
		Engine.AddPrefab("UI/R_KauzouSubPanel", DeskPanels.Kauzou);
		Engine.AddPrefab("UI/R_MessageSubPanel", DeskPanels.Message);
		Engine.LoadScene(scene);
	}

	/// Runs one command.
	public static void Run(string line)
	{
		// Commands are space-separated words; extra spaces are dropped and a blank line does
		// nothing.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// Presses given no coordinates land at the screen centre.
		float cx = Screen.width / 2, cy = Screen.height / 2;
		switch (words[0])
		{
			case "wait":
				// Seconds become frames at 30 per second: "wait 0.5" runs 15 frames, "wait 0" runs
				// none.
				for (int n = (int)Math.Round(Num(words[1]) * 30); n > 0; n--) Engine.Frame();
				break;
			case "click":
				// Reachability is checked before the press, and the press itself always lands at
				// the centre. The Button's onClick is then called directly, and only if the target
				// is reachable, enabled and interactable, followed by one more frame.
				var target = Reach(words[1]);
				Input.Press(cx, cy);
				Engine.Frame();
				Input.Release();
				var button = target?.GetComponent<Button>();
				if (button && button.enabled && button.interactable) Deliver(button.onClick.Invoke);
				Engine.Frame();
				break;
			case "down":
				// Custom coordinates are used only when both X and Y follow the name, as in "down
				// Heart 100 200"; the pointer stays pressed until an "up" command.
				Input.Press(words.Length > 3 ? Num(words[2]) : cx, words.Length > 3 ? Num(words[3]) : cy);
				var trigger = Reach(words[1])?.GetComponent<EventTrigger>();
				// Only PointerDown entries fire, each through Deliver, so one failing listener
				// does not stop the rest.
				if (trigger)
					foreach (var entry in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerDown))
						Deliver(() => entry.callback.Invoke(new BaseEventData()));
				Engine.Frame();
				break;
			case "move":
				Input.Move(Num(words[1]), Num(words[2]));
				Engine.Frame();
				break;
			case "up":
				Input.Release();
				Engine.Frame();
				break;
			case "tap":
				Input.Press(cx, cy);
				Engine.Frame();
				Input.Release();
				Engine.Frame();
				break;
			case "type":
				var field = Find(words[1])?.GetComponent<InputField>();
				if (!field) break;
				// The new text is everything after the object's name on the trimmed line: "type
				// BottleInput hello world" sets "hello world". The field is found with Find, not
				// Reach, and no frame is run.
				field.text = line.Trim().Substring(line.Trim().IndexOf(words[1]) + words[1].Length).TrimStart();
				// The change listeners and then the end-edit listeners receive the same final
				// text.
				Deliver(() => field.onValueChanged.Invoke(field.text));
				Deliver(() => field.onEndEdit.Invoke(field.text));
				break;
			case "key":
				// The key name must match a KeyCode member exactly; the key is held while one
				// frame runs.
				Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Frame();
				break;
			case "show":
				foreach (var text in Show()) Console.WriteLine(text);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	/// Every active Text that has text, as "NAME: text".
	public static string[] Show()
	{
		// Disabled or empty Texts are left out.
		return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => t.gameObject.name + ": " + t.text).ToArray();
	}

	static GameObject eventSystem;

	/// The object as Unity's event system reaches it: none while the scene's EventSystem is off,
	/// nor when it is scaled to zero or its Graphic's raycastTarget is off.
	static GameObject Reach(string name)
	{
		var go = Find(name);
		// Nothing is reachable while the scene's EventSystem object exists but is inactive; when
		// none was found after the load, this check is skipped.
		if (!go || eventSystem && !eventSystem.activeSelf) return null;
		var graphic = go.GetComponent<Graphic>();
		if (graphic && !graphic.raycastTarget) return null;
		// Any ancestor with zero X or Y scale hides the object, as with the goods buttons R_Work
		// builds at scale zero.
		for (var t = go.transform; t != null; t = t.parent)
			if (t.localScale.x == 0 || t.localScale.y == 0) return null;
		return go;
	}

	/// A listener's error is logged and the game goes on, as Unity's event system does.
	static void Deliver(Action call)
	{
		try { call(); }
		catch (Exception e) { Debug.LogError(e); }
	}

	static GameObject Find(string name)
	{
		var go = GameObject.Find(name);
		// The miss is reported on standard output and null is returned, which each caller treats
		// as having no target.
		if (!go) Console.WriteLine("no active object named " + name);
		return go;
	}

	/// <summary>
	/// Invariant culture keeps "0.5" parsing the same on every locale.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
