/*
 * Builds the desk scene: camera, sound, a text layer and an R_TableMG on an object tagged MG. The
 * manager is then filled with a JS bridge, the desk text, an unfilled panel, eleven desk buttons,
 * a PC button with its two sprites, and the strings it shows. Button 4 calls Stand and is the only
 * one interactable at first; every other button calls Chosen with its index. Buttons 5 to 10
 * double as PC buttons 0 to 5.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// 机（R_Table）：エッセイ、手紙、川柳、炭酸、立つ、ＰＣ（Kauzou、音楽、メッセージ）
public static class R_TableScene
{
	public static void Build()
	{
		MainCamera();
		Sound();
		Transform canvas = Obj("Canvas", null).transform;
		TextLayer(canvas);
		GameObject go = Obj("R_TableMG", canvas);
		go.tag = "MG";
		R_TableMG mg = go.AddComponent<R_TableMG>();
		mg.choice = -1;

		// JavaScriptとの連絡（課金）
		GameObject js2cs = Obj("JS2CS", canvas);
		js2cs.AddComponent<Text>();
		mg.RMT = js2cs.AddComponent<CS2JS>();

		mg.Tex = RoomText("TableText", canvas);
		mg.Panel = Image("Panel", canvas);
		mg.Panel.fillAmount = 0;
		string[] labels = { "エッセイ", "手紙", "川柳", "炭酸", "座る", "FnB", "BBS", "PB", "Kauzou", "音楽", "メッセージ" };
		mg.ButStr0 = labels;
		mg.But = new Image[11];
		mg.ButT = new Text[11];
		mg.pcButton = new Text[6];
		mg.pcButImg = new Image[6];
		for (int i = 0; i < 11; i++)
		{
			int n = i;
			Button b = Button("Desk" + i, canvas, () => { if (n == 4) mg.Stand(); else mg.Chosen(n); });
			b.interactable = n == 4;
			b.gameObject.SetActive(n < 5 || n > 7);	// FnB、BBS、PBは中身がない
			mg.But[i] = b.GetComponent<Image>();
			mg.ButT[i] = Text("DeskLabel" + i, b.transform, labels[i]);
			if (i > 4)
			{
				mg.pcButton[i - 5] = mg.ButT[i];
				mg.pcButImg[i - 5] = mg.But[i];
			}
		}
		mg.pcImg = Button("PC", canvas, mg.PC).GetComponent<Image>();
		mg.pcImg.GetComponent<Button>().interactable = false;
		mg.pcMark = new Sprite[] { Resources.Load<Sprite>("Table/PCoff"), Resources.Load<Sprite>("Table/PCon") };
		mg.Rects = new RectTransform[5];
		mg.TargetXY = new Vector3[5];
		for (int i = 0; i < 5; i++)
		{
			mg.Rects[i] = mg.But[i].rectTransform;
			// Targets for buttons 0 to 4 run x = -200, -100, 0, 100, 200, all at y = -120.
			mg.TargetXY[i] = new Vector3(-200 + 100 * i, -120, 0);
		}
		mg.Str0 = new string[] { "さて、何をしようか。" };
		// Indexed like the labels; entries 4 to 7 are empty for the stand button and the three
		// hidden ones.
		mg.Str1 = new string[] { "論文を進めようか。", "手紙を書こうか。", "川柳でも詠もうか。", "炭酸でも飲もうか。", "", "", "", "", "Kauzouで買い物しようか。", "音楽でも聴こうか。", "メッセージを見ようか。" };
		mg.StrEs = new string[] { "カタカタ..." };
		mg.StrEsTitle = new string[] { "夢と記憶", "眠りの構造", "他者の夢", "夢の共有", "覚醒", "夢の果て", "序論", "本論", "結論", "謝辞" };
	}
}
