/*
 * Builds the reality-side scenes in code. Each starts with a camera, sound and a canvas, creates
 * its manager outside the canvas, and fills the manager's fields with texts, images and buttons
 * made under the canvas. Room, Work and Cook also add the money and date text layer. Buttons made
 * in loops call back into the manager with the index they were made for, copied into n so each
 * keeps its own.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// 現実界：起床（Reality）
public static class RealityScene
{
	public static void Build()
	{
		MainCamera();
		Sound();
		Transform canvas = Obj("Canvas", null).transform;
		RealityMG mg = new GameObject("RealityMG").AddComponent<RealityMG>();
		mg.Title = Text("Title", canvas);
		mg.ImgBack = Image("ImgBack", canvas);
		mg.Img = new Image[] { Image("Img0", canvas), Image("Img1", canvas) };
		// The first date text starts with a fixed time, the second empty.
		mg.date = new Text[] { Text("Date0", canvas, "ＰＭ ０:００"), Text("Date1", canvas) };
		mg.text = new Text[6];
		for (int i = 0; i < 6; i++) mg.text[i] = Text("Text" + i, canvas);
	}
}

// 部屋（R_Room）
public static class R_RoomScene
{
	public static void Build()
	{
		MainCamera();
		Sound();
		Transform canvas = Obj("Canvas", null).transform;
		TextLayer(canvas);
		RoomMG mg = new GameObject("RoomMG").AddComponent<RoomMG>();
		// The room text's tap goes to TextTap, but its button starts non-interactable, so clicks
		// on it do nothing until it is enabled.
		mg.Tex = RoomText("RoomText", Obj("TextBox", canvas).transform, mg.TextTap);
		mg.Str0 = new string[] { "今日は何をしようかな。", "いい天気だ。", "部屋が少し寒い。" };
		mg.Str1 = new string[] { "何もする気が起きない...", "ベッドから出られない..." };
		mg.BookStr = new string[] { "本棚" };
		// Forty-one entries, all "@" except the first.
		mg.AwakeT = new string[41];
		for (int i = 0; i < mg.AwakeT.Length; i++) mg.AwakeT[i] = "@";
		mg.AwakeT[0] = "今日から新しい生活だ。";
		mg.NuiImg = new Image[] { Image("Nui0", canvas), Image("Nui1", canvas) };
		string[] items = { "Work", "Bed", "Table", "Cook" };
		for (int i = 0; i < 4; i++)
		{
			int n = i;
			Button("Item" + i, canvas, () => mg.ChosenItem(n));
			// The label is found by name under the canvas after its button is made.
			Text("ItemName" + i, canvas.Find("Item" + i), items[i]);
		}
	}
}

// 仕事（R_Work）：魔女グッズを二つ選んで売る
public static class R_WorkScene
{
	static MagicGoods Goods(string name, float bas, int mainOut, int subOut)
	{
		MagicGoods m = new MagicGoods();
		// Only the name, base price and two sold-out counts vary; the bonus values are the same
		// for every goods item.
		m.__Name = name; m.Base = bas; m.BonusBase = 0.3f; m.MainBonus = 2; m.SubBonus = 1.2f;
		m.MainSoldOut = mainOut; m.SubSoldOut = subOut;
		m.img = Resources.Load<Sprite>("MagicGoods/" + name);
		return m;
	}

	public static void Build()
	{
		MainCamera();
		Sound();
		Transform canvas = Obj("Canvas", null).transform;
		TextLayer(canvas);
		R_WorkMG mg = new GameObject("R_WorkMG").AddComponent<R_WorkMG>();
		mg.MGL = new GameObject("MagicGoodsList").AddComponent<MagicGoodsList>();
		mg.MGL.Id = new MagicGoods[] { Goods("呪いの人形", 30, 4, 3), Goods("黒猫の瓶", 45, 5, 4), Goods("星の砂", 20, 3, 2) };
		mg.WorkT = RoomText("WorkText", canvas);
		// Two entries, both -1, matching the two Select rects, texts and images built below.
		mg.Goods = new int[] { -1, -1 };
		mg.Scroll = Scroll("GoodsPanel", "GoodsList", canvas, mg.PanelDrag);
		// One button is made per goods entry, so adding goods to the list adds buttons.
		mg.GinList = new RectTransform[mg.MGL.Id.Length];
		for (int i = 0; i < mg.GinList.Length; i++)
		{
			int n = i;
			Button b = Button("Goods" + i, mg.Scroll.rect, () => mg.MagicGoodsChosen(n), true);
			mg.GinList[i] = (RectTransform)b.transform;
			// Goods buttons start at scale zero, which also keeps them unreachable to the host
			// until they are scaled up.
			mg.GinList[i].localScale = Vector3.zero;
		}
		mg.GselectRect = new RectTransform[] { Rect("Select0", canvas), Rect("Select1", canvas) };
		mg.Gtex = new Text[] { Text("Main", canvas), Text("Sub", canvas) };
		mg.GoodsImg = new Image[] { Image("GoodsImg0", canvas), Image("GoodsImg1", canvas) };
		mg.But = new Button[] { Button("Work", canvas, mg.Work), Button("Back", canvas, mg.Back) };
		mg.ButT = new Text[] { Text("WorkLabel", mg.But[0].transform, "仕事へ"), Text("BackLabel", mg.But[1].transform, "戻る") };
		mg.ButStr = new string[] { "仕事へ", "これで行く！", "売り物を選んで！" };
		mg.Str0 = new string[] { "今日も売りに行くか。" };
		mg.Str1 = new string[] { "いってきます。" };
	}
}

// 料理（R_Cook）：食品と調味料を選んで作る
public static class R_CookScene
{
	public static void Build()
	{
		MainCamera();
		Sound();
		Transform canvas = Obj("Canvas", null).transform;
		TextLayer(canvas);
		R_CookMG mg = new GameObject("R_CookMG").AddComponent<R_CookMG>();
		mg.FL = RealityData.Foods(new GameObject("FoodList"));
		mg.cookT = RoomText("CookText", canvas);
		mg.Ftex = Text("FoodName", canvas);
		mg.Stex = Text("SeasoningName", canvas);
		mg.ScrollPanel = new ScrollPanel[2];
		for (int i = 0; i < 2; i++)
		{
			int n = i;
			// Each panel's drag callback gets its own index, and both panels get a 100 by 300
			// size.
			mg.ScrollPanel[i] = Scroll("Scroll" + i, "List" + i, canvas, () => mg.PanelDrag(n));
			mg.ScrollPanel[i].rect.sizeDelta = new Vector2(100, 300);
		}
		mg.FinList = new RectTransform[4];
		for (int i = 0; i < 4; i++)
		{
			int n = i;
			Button b = Button("Food" + i, mg.ScrollPanel[0].rect, () => mg.FoodChosen(n), true);
			mg.FinList[i] = (RectTransform)b.transform;
		}
		string[] seasonings = { "塩", "醤油", "カレー粉" };
		mg.SinList = new RectTransform[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			Button b = Button("Seasoning" + i, mg.ScrollPanel[1].rect, () => mg.SeasoningChosen(n), true);
			// Seasoning names are set here; the food buttons get no text here.
			b.GetComponent<Text>().text = seasonings[i];
			mg.SinList[i] = (RectTransform)b.transform;
			// Unlike the food buttons, seasoning buttons start at scale zero.
			mg.SinList[i].localScale = Vector3.zero;
		}
		mg.FselectRect = Rect("FoodSelect", canvas);
		mg.SselectRect = Rect("SeasoningSelect", canvas);
		mg.But = new Button[] { Button("Cook", canvas, mg.Cook), Button("Back", canvas, mg.Back) };
		mg.ButT = new Text[] { Text("CookLabel", mg.But[0].transform, "料理する"), Text("BackLabel", mg.But[1].transform, "戻る") };
		mg.ButStr = new string[] { "料理する", "これを作る！", "食材がない...", "わざと焦がす" };
		mg.Str1 = new string[] { "まず食材を選ばないと。" };
		mg.Str2 = new string[] { "味付けはどうしよう？" };
		mg.Str3 = new string[] { "じゅうじゅう..." };
		mg.Str8 = new string[] { "黒焦げの$F" };
		mg.Str9 = new string[] { "微妙...", "おいしい！", "最高においしい！！" };
	}
}
