/*
 * Small builders for the UI that scenes and prefabs use. Obj is the base: it always adds a
 * RectTransform and parents without keeping world position, and the text, image, button, rect and
 * scroll helpers all build on it. Sound, TextLayer and MainCamera create the tagged objects other
 * code finds by tag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// シーン・プレハブの組み立て用（エディタで置いていたUI部品）
public static class SceneParts
{
	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		// With no parent the object stays at the scene root, as every Canvas does.
		if (parent) go.transform.SetParent(parent, false);
		return go;
	}

	// プレハブの根（名前はパスの最後）
	public static GameObject Root(string path, bool rect = false)
	{
		// Without a slash LastIndexOf gives -1, so the whole path becomes the name.
		string name = path.Substring(path.LastIndexOf('/') + 1);
		return rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
	}

	public static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0)
	{
		RectTransform r = (RectTransform)Obj(name, parent).transform;
		r.anchoredPosition = new Vector2(x, y);
		return r;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}

	// グラフィックはImage、labelなら自身の文字（Text）
	public static Button Button(string name, Transform parent, Action call, bool label = false)
	{
		GameObject go = Obj(name, parent);
		// A label button uses its Text as the graphic; otherwise it gets an Image.
		if (label) go.AddComponent<Text>();
		else go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.onClick.AddListener(() => call());
		return b;
	}

	// 押した瞬間（EventTriggerのPointerDown）
	public static void OnDown(GameObject go, Action call)
	{
		// Each call adds a new EventTrigger with one PointerDown entry, and the event data is
		// ignored.
		EventTrigger trigger = go.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener(data => call());
		trigger.triggers.Add(entry);
	}

	// スクロールする一覧：枠（par）の中に中身（rect）、枠を押すとdown
	public static ScrollPanel Scroll(string name, string list, Transform parent, Action down)
	{
		RectTransform par = Rect(name, parent);
		ScrollPanel scroll = par.gameObject.AddComponent<ScrollPanel>();
		scroll.par = par;
		scroll.rect = Rect(list, par);
		// Pressing the frame, not the list inside it, fires down.
		OnDown(par.gameObject, down);
		return scroll;
	}

	// BGM２つとSEの音源（タグSoundCt）
	public static SoundCtrl Sound()
	{
		GameObject go = new GameObject("SoundCt");
		go.tag = "SoundCt";
		SoundCtrl son = go.AddComponent<SoundCtrl>();
		// Two BGM sources and one SE source all sit on the same object.
		son.BGM = new AudioSource[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
		son.SE = go.AddComponent<AudioSource>();
		return son;
	}

	// お金と日付の表示（タグTextLayer）
	public static MoneyCtrl TextLayer(Transform canvas)
	{
		GameObject go = Obj("TextLayer", canvas);
		go.tag = "TextLayer";
		MoneyCtrl mon = go.AddComponent<MoneyCtrl>();
		mon.RM = Text("RM", go.transform);
		mon.ZP = Text("ZP", go.transform);
		mon.DT = Text("DT", go.transform);
		mon.rm = mon.RM.gameObject;
		mon.zp = mon.ZP.gameObject;
		mon.dt = mon.DT.gameObject;
		return mon;
	}

	// 一行の文章（RoomText）、タップ用のボタン付き
	public static RoomText RoomText(string name, Transform parent, Action tap = null)
	{
		GameObject go = Obj(name, parent);
		RoomText tex = go.AddComponent<RoomText>();
		tex.T = go.AddComponent<Text>();
		Button b = go.AddComponent<Button>();
		// The tap listener is registered, but the button starts non-interactable.
		b.interactable = false;
		if (tap != null) b.onClick.AddListener(() => tap());
		return tex;
	}

	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}
}
