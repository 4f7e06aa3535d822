/*
 * Builds the real-world event scene on one canvas. The graphic controller gets its Back and Main
 * images and their rects. An EventMG object tagged MG carries the sentence controller, whose
 * blocks call TouchPanel with their own number on pointer-down. The same object carries the event
 * manager, which is handed the sentence controller, the sound and the graphic controller.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// 現実界イベント：R_EventMG＋R_SentenceCtrl（３行×５ブロック）＋R_GraphicCtrl
public static class R_EventScene
{
	public static void Build()
	{
		MainCamera();
		SoundCtrl son = Sound();
		Transform canvas = Obj("Canvas", null).transform;

		R_GraphicCtrl gr = Obj("Graphic", canvas).AddComponent<R_GraphicCtrl>();
		gr.Ly = new Image[] { Image("Back", gr.transform), Image("Main", gr.transform) };
		gr.LyR = new RectTransform[] { gr.Ly[0].rectTransform, gr.Ly[1].rectTransform };

		GameObject mg = Obj("EventMG", canvas);
		mg.tag = "MG";
		R_SentenceCtrl sen = mg.AddComponent<R_SentenceCtrl>();
		OnDown(Image("Touch", mg.transform).gameObject, () => sen.TouchPanel(5));
		sen.Tex = new Text[15];
		sen.TexBack = new Image[5];
		sen.play = new bool[5];
		sen.touch = new bool[5];
		sen.appear = new bool[5];
		sen.auto = new bool[5];
		sen.texColor = new Color[] { Color.white, new Color(1, 1, 0.5f, 1) };
		sen.bacColor = new Color[] { new Color(0, 0, 0, 0.6f) };
		for (int bl = 0; bl < 5; bl++)
		{
			// Copy of bl is needed because a lambda over the for variable itself would see its
			// final value, 5.
			int b = bl;
			sen.TexBack[bl] = Image("Block" + bl, mg.transform);
			sen.TexBack[bl].raycastTarget = false;
			OnDown(sen.TexBack[bl].gameObject, () => sen.TouchPanel(b));
			for (int i = 0; i < 3; i++)
				sen.Tex[bl * 3 + i] = Text("Line" + bl + "_" + i, sen.TexBack[bl].transform);
		}

		R_EventMG ev = mg.AddComponent<R_EventMG>();
		ev.SEN = sen;
		ev.Son = son;
		ev.GrCt = gr;
	}
}
