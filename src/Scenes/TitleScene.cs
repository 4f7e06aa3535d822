/*
 * Builds the title scene: a TitleMG holding a black background, an audio source, two comment
 * texts, a hidden reset image, four memory slots, a hidden handle-name panel and the central
 * Abutton. Typing in the handle-name field calls SetName, and the New and Cancel buttons call
 * NewGame and Cancel. Pointer-down on the Touch image goes to the Abutton's Point.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// タイトル：TitleMG、Abutton＋PanelCtrl、記憶スロット４つ、ハンドルネーム入力
public static class TitleScene
{
	public static void Build()
	{
		MainCamera();
		Transform canvas = Obj("Canvas", null).transform;

		TitleMG mg = new GameObject("TitleMG").AddComponent<TitleMG>();
		mg.backGround = Image("BackGround", canvas);
		mg.backGround.color = Color.black;
		mg.Sound = mg.gameObject.AddComponent<AudioSource>();
		mg.comment = new Text[] { Text("Comment0", canvas), Text("Comment1", canvas) };
		mg.resetImg = Image("ResetImg", canvas).gameObject;
		mg.resetImg.SetActive(false);
		mg.slotCol = new Color[] { Color.white, new Color(1, 1, 0.6f, 1), new Color(0.6f, 0.6f, 0.6f, 1) };

		mg.slot = new RectTransform[4];
		mg.slotImg = new Image[4];
		mg.slotButton = new Button[4];
		mg.slotHN = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			// Each slot gets a clear image and a button that starts disabled and calls ChooseSlot.
			// The index is copied into s so each listener keeps its own value rather than the
			// loop's final 4.
			int s = i;
			// Slots sit at y = 90, 30, -30, -90 for i = 0 to 3.
			RectTransform slot = Rect("Slot" + i, canvas, 0, 90 - 60 * i);
			Text("Label" + i, slot, "記憶" + (i + 1));
			mg.slotHN[i] = Text("HandleName" + i, slot);
			mg.slotImg[i] = slot.gameObject.AddComponent<Image>();
			mg.slotImg[i].color = new Color(0.8f, 0.8f, 0.8f, 0);
			mg.slotButton[i] = slot.gameObject.AddComponent<Button>();
			mg.slotButton[i].interactable = false;
			mg.slotButton[i].onClick.AddListener(() => mg.ChooseSlot(s));
			mg.slot[i] = slot;
		}

		RectTransform hn = Rect("HN", canvas);
		hn.gameObject.AddComponent<Image>();
		mg.HNinputfield = Obj("HNinput", hn).AddComponent<InputField>();
		mg.HNinputfield.onValueChanged.AddListener(text => mg.SetName());
		Button nw = Button("New", hn, mg.NewGame);
		// Cancel is a child of New, so it is hidden whenever the HN panel is.
		Button("Cancel", nw.transform, mg.Cancel);
		mg.HN = hn.gameObject;
		mg.HN.SetActive(false);

		mg.A = Abutton(canvas);
		Image touch = Image("Touch", canvas);
		OnDown(touch.gameObject, mg.A.Point);
	}

	// 中央ボタンと選択パネル
	public static Abutton Abutton(Transform canvas)
	{
		// Abutton and PanelCtrl share this object and point at each other; the five button images
		// and the two panels with their texts are its children.
		GameObject go = Obj("Abutton", canvas);
		Abutton A = go.AddComponent<Abutton>();
		PanelCtrl PN = go.AddComponent<PanelCtrl>();
		A.PN = PN;
		PN.A = A;
		A.par = go.AddComponent<ParticleSystem>();
		A.Ani = go.AddComponent<Animator>();
		A.Ptra = Rect("Center", go.transform);
		A.But = new bool[5];
		A.Grect = new RectTransform[5];
		A.buttonImg = new Image[5];
		for (int i = 0; i < 5; i++)
		{
			A.buttonImg[i] = Image("Button" + i, go.transform);
			A.Grect[i] = A.buttonImg[i].rectTransform;
		}
		PN.PN = new RectTransform[2];
		PN.PNimg = new Image[2];
		PN.PNtex = new Text[2];
		PN.PNtexR = new RectTransform[2];
		for (int i = 0; i < 2; i++)
		{
			PN.PNimg[i] = Image("Panel" + i, go.transform);
			PN.PN[i] = PN.PNimg[i].rectTransform;
			PN.PNtex[i] = Text("PanelText" + i, PN.PN[i]);
			PN.PNtexR[i] = PN.PNtex[i].rectTransform;
		}
		return A;
	}
}
