/*
 * Builds the Dream scene by hand and wires its controllers to each other. PlayerCtrl,
 * SentenceCtrl, the centre Abutton with its panel, EmotionCtrl and ItemListCtrl all receive
 * references to one another and share one SoundCtrl and one GraphicCtrl. Objects that other code
 * looks up carry tags (GraphCt, EmoWall, Player, TextLayer, Heart, ItemList). Make returns the
 * PlayerCtrl so D_Guide can build the same scene and add its manager on top.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// 精神界（Dream）：PlayerCtrlとその表示、心（EmotionCtrl）、文章、パネル、アイテム、画像、音
public static class DreamScene
{
	public static void Build()
	{
		Make();
	}

	public static PlayerCtrl Make()
	{
		MainCamera();
		// A bare object named EventSystem; the host looks it up after each load to decide whether
		// objects can be reached.
		new GameObject("EventSystem");
		SoundCtrl son = Sound();
		Transform canvas = Obj("Canvas", null).transform;

		// 画像の４層（タグGraphCt）
		GameObject graphic = Obj("Graphic", canvas);
		graphic.tag = "GraphCt";
		graphic.AddComponent<Image>();
		GraphicCtrl gr = graphic.AddComponent<GraphicCtrl>();
		// The four layer arrays are sized together, and Ly[i] is always the rect of LyImg[i].
		gr.Ly = new RectTransform[4];
		gr.LyImg = new Image[4];
		gr.pos = new Vector3[4];
		gr.keepImg = new bool[4];
		for (int i = 0; i < 4; i++)
		{
			gr.LyImg[i] = Image("Ly" + i, graphic.transform);
			gr.Ly[i] = gr.LyImg[i].rectTransform;
		}

		for (int i = 0; i < 2; i++) Obj("EmoWall" + i, canvas).tag = "EmoWall";

		GameObject player = Obj("Player", canvas);
		player.tag = "Player";
		PlayerCtrl PL = player.AddComponent<PlayerCtrl>();
		PL.Son = son;
		PL.GrCt = gr;
		PL.FL = player.AddComponent<FriendList>();
		PL.FL.Id = DreamData.Friends();
		PL.SE = new AudioClip[10];
		// Ten clips are loaded, SE0 to SE9.
		for (int i = 0; i < PL.SE.Length; i++) PL.SE[i] = Resources.Load<AudioClip>("Sound/SE/SE" + i);
		// The nine names line up with the nine Para slots below; the first four are blank.
		PL.ParaName = new string[] { "", "", "", "", "ＭＨＰ", "ＨＰ", "夢時間", "夢Ｐ", "ＥＸＰ" };
		PL.colpara = new Color[] { Color.white, new Color(0.5f, 1, 0.5f, 1), new Color(1, 0.5f, 0.5f, 1), Color.grey };

		// パラメータ表示
		Image panel = Image("ParameterPanel", player.transform);
		PL.panelR = panel.rectTransform;
		PL.Crack = Image("Crack", panel.transform);
		PL.rects = new RectTransform[9];
		PL.texs = new Text[9];
		PL.ParaNameTexs = new Text[4];
		for (int i = 0; i < 9; i++)
		{
			PL.rects[i] = Rect("Para" + i, panel.transform);
			PL.texs[i] = Text("Value" + i, PL.rects[i]);
			// Only the first four slots get a ParaName text, matching ParaNameTexs' length.
			if (i < 4) PL.ParaNameTexs[i] = Text("ParaName" + i, PL.rects[i]);
		}
		// The HP and DT bars start with maxPoint 0, the EXP bar with 100.
		PL.HPb = Bar("HPBar", panel.transform, 0);
		PL.DTb = Bar("DTBar", panel.transform, 0);
		PL.EXPb = Bar("EXPBar", panel.transform, 100);
		PL.lvT = Text("LV", panel.transform);
		PL.lvR = PL.lvT.rectTransform;
		PL.Voi = Text("Voice", panel.transform);
		PL.VoiT = Text("VoiceName", panel.transform);
		PL.VoiR = PL.VoiT.rectTransform;
		PL.Emot = Text("Emotion", panel.transform);
		PL.EmoT = Text("EmotionName", panel.transform);
		PL.EmoR = PL.EmoT.rectTransform;
		PL.Frect = Rect("Friend", player.transform);
		PL.FriendT = Text("FriendName", PL.Frect);
		PL.FriendT.gameObject.AddComponent<Shadow>();
		PL.FriendClass = Text("FriendClass", PL.Frect);
		PL.FriendLV = Text("FriendLV", PL.Frect);
		PL.FriendComment = Text("FriendComment", PL.Frect);
		PL.FreP = PL.Frect.gameObject.AddComponent<ParticleSystem>();
		PL.senTouchImg = Image("SentenceTouch", canvas);
		// SentenceTouch, like Touch and the heart, fires on pointer down through an EventTrigger,
		// so the host reaches it with "down", not "click".
		OnDown(PL.senTouchImg.gameObject, PL.SentenceTouch);

		// 文章（タグTextLayer）
		GameObject layer = Obj("TextLayer", canvas);
		layer.tag = "TextLayer";
		SentenceCtrl SEN = layer.AddComponent<SentenceCtrl>();
		SEN.Son = son;
		PL.SEN = SEN;

		// 中央ボタンと選択パネル
		Abutton A = TitleScene.Abutton(canvas);
		// The Abutton comes from TitleScene; its panel and the SentenceCtrl are linked both ways
		// before the sentences are made.
		A.PN.SEN = SEN;
		SEN.A = A;
		SEN.PN = A.PN;
		OnDown(Image("Touch", canvas).gameObject, A.Point);
		SEN.Js = new Sentence[4];
		for (int i = 0; i < 4; i++)
		{
			Sentence js = Obj("Sentence" + i, layer.transform).AddComponent<Sentence>();
			js.SEN = SEN;
			js.A = A;
			// The cast holds because Obj always adds a RectTransform.
			js.R = (RectTransform)js.transform;
			js.T = js.gameObject.AddComponent<Text>();
			SEN.Js[i] = js;
		}

		// 心（タグHeart）
		GameObject heart = Obj("Heart", canvas);
		heart.tag = "Heart";
		heart.AddComponent<Image>();
		EmotionCtrl H = heart.AddComponent<EmotionCtrl>();
		H.PL = PL;
		H.SEN = SEN;
		H.A = A;
		H.img = heart.GetComponent<Image>();
		H.tra = Rect("Arrow", heart.transform);
		H.panelR = Rect("HeartPanel", canvas);
		// Three recall lines sit under a separate HeartPanel, not under the heart itself.
		H.Recall = new Text[] { Text("Recall0", H.panelR), Text("Recall1", H.panelR), Text("Recall2", H.panelR) };
		H.recallColor = new Color[] { Color.white, new Color(1, 1, 1, 0) };
		H.flow = new bool[4];
		OnDown(heart, H.HeartTouch);
		// The heart is then handed to both the Abutton and the player.
		A.Heart = H;
		PL.Heart = H;
		PL.heartR = (RectTransform)heart.transform;

		// アイテム（タグItemList）
		GameObject items = Obj("ItemList", canvas);
		items.tag = "ItemList";
		ItemListCtrl I = items.AddComponent<ItemListCtrl>();
		I.PL = PL;
		I.SE = Resources.Load<AudioClip>("Sound/SE/Throw");
		I.itemback = Obj("ItemBack", items.transform);
		I.itemback.SetActive(false);
		// 0:メニュー 1:気持ち 2-11:持ち物 12:手紙
		I.objs = new GameObject[13];
		Transform menu = (I.objs[0] = Obj("ItemMenu", items.transform)).transform;
		I.thought = Text("Thought", (I.objs[1] = Obj("ItemThought", items.transform)).transform);
		I.Items = new Text[10];
		for (int i = 0; i < 10; i++) I.Items[i] = ItemLine("Item" + i, (I.objs[2 + i] = Obj("ItemSlot" + i, items.transform)).transform, I, i);
		I.objs[12] = Obj("LetterMenu", items.transform);
		// Selection codes follow kind*10+number: items 0 to 9, the bottle 10, skills 20 and 21,
		// arms 30 and 31. For example, Arm1 calls Chosen(31).
		I.Letters = new Text[] { ItemLine("Bottle0", I.objs[12].transform, I, 10) };
		I.Skills = new Text[] { ItemLine("Skill0", menu, I, 20), ItemLine("Skill1", menu, I, 21) };
		I.Arms = new Text[] { ItemLine("Arm0", menu, I, 30), ItemLine("Arm1", menu, I, 31) };
		I.itemCaption = new Text[8];
		for (int i = 0; i < 8; i++) I.itemCaption[i] = Text("Caption" + i, menu);
		I.EmoDmg = new Text[4];
		I.EmoCap = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			I.EmoDmg[i] = Text("EmoDmg" + i, menu);
			I.EmoCap[i] = Text("EmoCap" + i, menu);
		}
		I.usableB = new Button[] { Button("Use", menu, I.Use), Button("Throw", menu, I.Throw) };
		I.usableT = new Text[] { Text("UseLabel", I.usableB[0].transform, "つかう"), Text("ThrowLabel", I.usableB[1].transform, "すてる") };
		Button("Sort", menu, I.Sort);
		Button("Cancel", menu, I.Cancel);
		I.BottleInput = Obj("BottleInput", items.transform);
		I.BottleInput.AddComponent<InputField>();
		I.selR = Rect("Select", items.transform);
		// All thirteen slots and the bottle input start hidden, so the item list shows nothing
		// until its controller opens a slot.
		foreach (GameObject o in I.objs) o.SetActive(false);
		I.BottleInput.SetActive(false);
		A.I = I;
		PL.I = I;
		return PL;
	}

	// 選べる一行（Chosen(種類*10+番号)）
	static Text ItemLine(string name, Transform parent, ItemListCtrl I, int sl)
	{
		// A label button, whose own Text is both the graphic and the line shown.
		return Button(name, parent, () => I.Chosen(sl), true).GetComponent<Text>();
	}

	static Bar Bar(string name, Transform parent, float max)
	{
		Bar b = Obj(name, parent).AddComponent<Bar>();
		// The bar's own Image is the max part and a child Image is the rest; six colours are
		// given.
		b.max = b.gameObject.AddComponent<Image>();
		b.rest = Image("Rest", b.transform);
		b.maxPoint = max;
		b.col = new Color[] { new Color(0.4f, 1, 0.4f, 1), new Color(1, 1, 0.4f, 1), new Color(1, 0.3f, 0.3f, 1), Color.grey, Color.grey, Color.grey };
		return b;
	}
}

// 精神界の案内（D_Guide）：Dream＋AGuideMG（タグMG）
public static class D_GuideScene
{
	public static void Build()
	{
		// Builds the full Dream scene first, then adds the guide manager tagged MG.
		PlayerCtrl PL = DreamScene.Make();
		GameObject go = new GameObject("AGuideMG");
		go.tag = "MG";
		AGuideMG mg = go.AddComponent<AGuideMG>();
		mg.SEN = PL.SEN;
		mg.A = PL.SEN.A;
		mg.PN = PL.SEN.PN;
		mg.GrCt = PL.GrCt;
		// The background is layer 0 of the shared GraphicCtrl.
		mg.backGround = PL.GrCt.LyImg[0];
		mg.TEX = DreamData.GuideTexts();
	}
}
