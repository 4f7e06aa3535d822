/*
 * Builds reality-world data lists and a few UI effect prefabs. Each list builder makes a root from
 * the path, adds the list component and fills its Id array through a helper that sets fixed
 * defaults. Foods attaches the food table to any given object; FoodList only wraps it in a new
 * root. The last four builders make tagged roots or panels that start empty or transparent.
 */
using UnityEngine;
using UnityEngine.UI;

// DataList/Reality/…：現実界のデータ（エディタのプレハブが持っていた値、少しだけ）
public static class RealityData
{
	/// <summary>
	/// Every mail starts with ReceiveFlg 0, NegativeFlg 9 and ReplyableDay 2. Reply and
	/// ReplyChainTo are parallel. In the first mail, "元気だよ" chains to mail 1 and "眠れない" to mail 2.
	/// </summary>
	static Email Mail(string title, int tl, int day, From from, string body, string[] reply, int[] chain)
	{
		Email m = new Email();
		m.Title = title; m.TL = tl; m.Day = day; m.ReceiveFlg = 0; m.NegativeFlg = 9;
		m.From = from; m.Body = body; m.Reply = reply; m.ReplyableDay = 2; m.ReplyChainTo = chain;
		return m;
	}

	public static GameObject EmailList(string path)
	{
		GameObject go = SceneParts.Root(path);
		go.AddComponent<EmailList>().Id = new Email[] {
			Mail("元気？", -1, 1, From.michika, "最近どう？\nちゃんと寝てる？", new string[] { "元気だよ", "眠れない" }, new int[] { 1, 2 }),
			Mail("よかった", -1, 99, From.michika, "それならよかった。", new string[0], new int[0]),
			Mail("大丈夫？", -1, 99, From.michika, "今度お茶しよ。", new string[0], new int[0]),
			Mail("仕送り", 0, 3, From.mother, "お金送っておいたよ。", new string[0], new int[0]),
			Mail("今日の一句", -1, 1, From.poemer, "夢の中\nまた夢を見る\n秋の夜", new string[0], new int[0]),
		};
		return go;
	}

	static ShopItem Item(string name, BagCat cat, int price, Money type, string caption)
	{
		ShopItem s = new ShopItem();
		s.Name = name; s.Category = cat; s.Price = price; s.PriceType = type; s.Caption = caption;
		return s;
	}

	public static GameObject RealItemList(string path)
	{
		GameObject go = SceneParts.Root(path);
		ShopItemList list = go.AddComponent<ShopItemList>();
		list.Id = new ShopItem[] {
			Item("0RM", BagCat.money, 0, Money.JPY, "非売品"),
			Item("120RM", BagCat.money, 120, Money.JPY, "ＲＭ１２０"),
			Item("300RM", BagCat.money, 300, Money.JPY, "ＲＭ３００"),
			Item("ラムネ", BagCat.cider, 20, Money.ZP, "やる気＋５"),
			Item("メロンソーダ", BagCat.cider, 40, Money.ZP, "やる気＋１０"),
			Item("エナジードリンク", BagCat.cider, 80, Money.ZP, "やる気＋２０"),
			Item("手作りサイダー", BagCat.cider, 0, Money.ZP, "非売品"),
			Item("ラムネ×５", BagCat.cider, 90, Money.ZP, "やる気＋５を５本"),
			Item("見張りの枕", BagCat.card, 30, Money.RM, "夢の中で周りが見える"),
			Item("旅の枕", BagCat.card, 50, Money.RM, "夢の中で持ち物が増える"),
			Item("呪いの人形", BagCat.magic, 60, Money.ZP, "よく売れる"),
			Item("黒猫の瓶", BagCat.magic, 90, Money.ZP, "ほどほどに売れる"),
			Item("星の砂", BagCat.magic, 0, Money.ZP, "非売品"),
			Item("うさぎ", BagCat.nuigurumi, 120, Money.ZP, "ふわふわ"),
			Item("ランプ", BagCat.furniture, 200, Money.ZP, "部屋が明るくなる"),
			Item("塩", BagCat.seasoning, 10, Money.ZP, "基本の調味料"),
			Item("醤油", BagCat.seasoning, 15, Money.ZP, "和の調味料"),
			Item("カレー粉", BagCat.seasoning, 25, Money.ZP, "何でもカレーになる"),
		};
		// InitId is called only after Id is filled, so it sees all eighteen items.
		list.InitId();
		list.PCT = new int[] { 0, 1 };
		list.Comment = new string[] { "いらっしゃいませ！", "年末セール中！", "新年の福袋あります！", "Kauzou.Ichibaへようこそ" };
		// Three price-type labels are given: 円, ＲＭ and ＺＰ.
		list.PriceTypeT = new string[] { "円", "ＲＭ", "ＺＰ" };
		return go;
	}

	static Food Food(string name, int type, float bas, int match, string dish)
	{
		Food f = new Food();
		// Match2D is fixed at 10 for every food.
		f.Name = name; f.Type = type; f.Base = bas; f.MatchSeasoning = match; f.MatchDish = dish; f.Match2D = 10;
		return f;
	}

	static Seasoning Seasoning(string name, string taste, int type, int short2D, int success2D)
	{
		Seasoning s = new Seasoning();
		// Each seasoning has one taste line and a fixed Bonus of 1.5.
		s.__Name = name; s.Taste = new string[] { taste }; s.Type = type; s.Bonus = 1.5f; s.Short2D = short2D; s.Success2D = success2D;
		return s;
	}

	// 食品：0は空、LvItemsは各レベルの個数
	public static FoodList Foods(GameObject go)
	{
		FoodList fl = go.AddComponent<FoodList>();
		fl.Id = new Food[] {
			Food("---", 0, 0, -1, ""),
			Food("もやし", 0, 1, 0, "もやし炒め"),
			Food("たまご", 1, 1, 1, "卵焼き"),
			Food("豚肉", 0, 2, 2, "豚カレー"),
			Food("隠岐の牛", 1, 3, 1, "すき焼き"),
		};
		// LvItems holds five entries of 1.
		fl.LvItems = new int[] { 1, 1, 1, 1, 1 };
		fl.Seasonings = new Seasoning[] {
			Seasoning("塩", "$Fの塩焼き", 0, 3, 9),
			Seasoning("醤油", "$Fの醤油煮", 1, 4, 10),
			Seasoning("カレー粉", "$Fカレー", 1, 2, 8),
		};
		return fl;
	}

	public static GameObject FoodList(string path)
	{
		GameObject go = SceneParts.Root(path);
		Foods(go);
		return go;
	}

	static Baggage Bag(int day, int flg, BagFrom from, int item)
	{
		Baggage b = new Baggage();
		b.Day = day; b.Flg = flg; b.From = from; b.ItemId = item;
		return b;
	}

	// 荷物：カテゴリ*10+番号（0は仕送り×50ＺＰ）
	public static GameObject BaggageList(string path)
	{
		GameObject go = SceneParts.Root(path);
		// Any path ending in "0" gets the two-parcel list. BaggageList0 and BaggageList10 both do,
		// while BaggageList1 gets the single parcel.
		go.AddComponent<BaggageList>().Id = path.EndsWith("0")
			? new Baggage[] { Bag(3, 0, BagFrom.asa, 11), Bag(5, 0, BagFrom.mama, 2) }
			: new Baggage[] { Bag(3, 0, BagFrom.papa, 4) };
		return go;
	}

	// UI/R_EffectRoot：エフェクトのルート（タグEffectLayer）
	public static GameObject EffectRoot(string path)
	{
		GameObject go = new GameObject("R_EffectRoot", typeof(RectTransform));
		go.tag = "EffectLayer";
		return go;
	}

	// UI/ImgContainer：シーンをまたいで画像を渡す（タグImgCon）
	public static GameObject ImgContainer(string path)
	{
		GameObject go = new GameObject("ImgContainer");
		go.tag = "ImgCon";
		go.AddComponent<ImgContainer>();
		return go;
	}

	// Effect/Work：仕事のフェード
	public static GameObject Work(string path)
	{
		GameObject go = new GameObject("Work", typeof(RectTransform));
		WorkEffect js = go.AddComponent<WorkEffect>();
		js.panel = go.AddComponent<Image>();
		// The panel starts with fillAmount 0, so nothing of it is drawn at first.
		js.panel.fillAmount = 0;
		js.Img = SceneParts.Image("Img", go.transform);
		return go;
	}

	// Effect/Flash：フラッシュ
	public static GameObject Flash(string path)
	{
		GameObject go = new GameObject("Flash", typeof(RectTransform));
		Flash js = go.AddComponent<Flash>();
		js.panel = go.AddComponent<Image>();
		// The flash starts as transparent white.
		js.panel.color = new Color(1, 1, 1, 0);
		return go;
	}
}
