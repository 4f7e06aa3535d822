/*
 * Supplies dream-world data and prefabs. Friend and guide-text tables come back as plain arrays.
 * Builders cover item and voice lists, layer maps, pillow cards, charms, the field and event
 * managers and small field effects. Helpers fill the shared defaults for each record type, so each
 * table entry states only what differs. Map reads its layer from the requested path and Emotion
 * reads its kind from the object's name. Several builders call Resources.Load while building, so
 * the prefabs they reference are fetched at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

// 精神界のデータとプレハブ（エディタのプレハブが持っていた値、少しだけ）
public static class DreamData
{
	/// <summary>
	/// Every friend gets the same stats, growth and comments. Str, StrGrow, Cover2D, Cover and
	/// CoverGrow each hold two entries. The name is written into the skill and fall texts; $F and
	/// $P are left as placeholders.
	/// </summary>
	static Friend Friend(string name, string[] cls, int itemId)
	{
		Friend f = new Friend();
		f.Name = name; f.Class = cls; f.ClassChangeLV = 5; f.LVup = 55; f.ItemId = itemId;
		f.Str = new int[] { 3, 5 }; f.StrGrow = new float[] { 0.5f, 0.8f };
		f.Cover2D = new int[] { 6, 8 }; f.Cover = new int[] { 2, 3 }; f.CoverGrow = new float[] { 0.3f, 0.5f };
		f.HigherAction2D = 4; f.NormalAttack2D = 8; f.PinchAction = 0;
		f.SkillType = new Sk_P[] { Sk_P.heal, Sk_P.attack }; f.SkillVal = new int[] { 3, 12 };
		f.SkillText = new string[] { "$Fが励ましてくれた！", name + "が飛びかかった！" };
		f.DeadText = new string[] { name + "は倒れてしまった..." };
		f.AttackComment = new string[] { "いくよ！" };
		f.CoverComment = new string[] { "危ない！" };
		f.WinComment = new string[] { "やったね、$P！" };
		f.LVupComment = new string[] { "強くなった気がする！" };
		f.HimaCommentF = new string[] { "ねえ、$P..." };
		f.HimaCommentB = new string[] { "まだかな？" };
		return f;
	}

	// FriendList：0はいない、4以上はかばう
	public static Friend[] Friends()
	{
		// アキ differs from the shared defaults only in Cover2D, raised to 12 and 12.
		Friend aki = Friend("アキ", new string[] { "守り手", "盾" }, 2);
		aki.Cover2D = new int[] { 12, 12 };
		// Index 0 is an empty placeholder with item 0. Indexes 2 and 3 are identical まぼろし entries,
		// and アキ is index 4.
		return new Friend[] { Friend("", new string[] { "" }, 0), Friend("ミチカ", new string[] { "友達", "親友" }, 2),
			Friend("まぼろし", new string[] { "" }, 0), Friend("まぼろし", new string[] { "" }, 0), aki };
	}

	/// <summary>
	/// Every line of one entry waits the same time. For example, two lines at 1.2f give sec {1.2,
	/// 1.2}.
	/// </summary>
	static SENobj Sen(string[] tex, float sec, bool choice = false)
	{
		SENobj s = new SENobj();
		s.NoChoice(0, !choice, 0);
		// choice is assigned after NoChoice, so the field ends equal to the argument whatever
		// NoChoice did.
		s.choice = choice;
		s.tex = tex;
		s.sec = new float[tex.Length];
		for (int i = 0; i < tex.Length; i++) s.sec[i] = sec;
		// SE and keepWord are empty arrays rather than null.
		s.SE = new AudioClip[0];
		s.keepWord = new int[0];
		return s;
	}

	// D_Guideの案内文（16）：6,7,10は左右の選択、8はアイテムの案内
	public static SENobj[] GuideTexts()
	{
		// There are sixteen entries. Entries 6, 7 and 10 wait 12 seconds per line, entry 8 waits 3
		// seconds, and all others wait 1.2 seconds.
		return new SENobj[] {
			Sen(new string[] { "……", "ここは、どこ？" }, 1.2f),
			Sen(new string[] { "暗い。", "何も見えない。" }, 1.2f),
			Sen(new string[] { "遠くに光が見える。" }, 1.2f),
			Sen(new string[] { "声がする。" }, 1.2f),
			Sen(new string[] { "「ようこそ、夢の中へ」" }, 1.2f),
			Sen(new string[] { "「これがあなたの力」" }, 1.2f),
			Sen(new string[] { "「指を横に滑らせて選ぶの」" }, 12, true),
			Sen(new string[] { "「反対にも滑らせてみて」" }, 12, true),
			Sen(new string[] { "「真ん中を軽く触ると持ち物が見える」" }, 3, true),
			Sen(new string[] { "「夢の中では時間が限られている」" }, 1.2f),
			Sen(new string[] { "「何か聞きたいことは？」" }, 12, true),
			Sen(new string[] { "「私は案内人」" }, 1.2f),
			Sen(new string[] { "「探し物はきっと奥にある」" }, 1.2f),
			Sen(new string[] { "「上に滑らせると奥へ進む」" }, 1.2f),
			Sen(new string[] { "「さあ、行って」" }, 1.2f),
			Sen(new string[] { "……" }, 1.2f),
		};
	}

	/// <summary>
	/// drop always equals shop, so the placeholder built with shop false is neither sold nor
	/// dropped. EXP_M and EXP_K are fixed at 5 and 10.
	/// </summary>
	static Item Item(string name, It_Ef type, int val, int dp, string caption, bool shop = true)
	{
		Item it = new Item();
		it.Name = name; it.EffectType = type; it.EffectVal = val; it.DP = dp; it.EXP_M = 5; it.EXP_K = 10;
		it.Caption = new string[] { caption }; it.shop = shop; it.drop = shop;
		return it;
	}

	static Skill Skill(string name, Sk_P effect, int val, int cost)
	{
		Skill s = new Skill();
		s._Name = name; s.Effect = effect; s.Val_int = val; s.Val_flo = 1; s.CostPara = 6; s.Cost = cost; s.Cooling = 2;
		s.UseText = "$Pは" + name + "を使った！";
		return s;
	}

	static Arm Arm(string name, int para, int val, int break2D)
	{
		Arm a = new Arm();
		a.__Name = name; a.ExtraPara = para; a.ExtraVal = val; a.Break2D = break2D;
		return a;
	}

	// DataList/ItemVoiceList{層}：アイテム（0なし、フレンド、スキル、装備、その他）とボイス
	public static GameObject ItemVoiceList(string path)
	{
		GameObject go = SceneParts.Root(path);
		ItemList IL = go.AddComponent<ItemList>();
		IL.Id = new Item[] {
			Item("---", It_Ef.none, 0, 0, "", false),
			Item("夢のキャンディ", It_Ef.heal, 5, 10, "ＨＰを少し回復"),
			Item("ミチカのぬいぐるみ", It_Ef.friend, 1, 20, "ミチカの記憶"),
			Item("いやしの心得", It_Ef.skill, 0, 30, "ＨＰを回復するスキル"),
			Item("まもりの心得", It_Ef.skill, 1, 30, "身を守るスキル"),
			Item("木の枝", It_Ef.weapon, 2, 15, "攻撃が上がる"),
			Item("鍋のふた", It_Ef.shield, 3, 15, "ＭＨＰが上がる"),
			Item("夢の欠片", It_Ef.up_dp, 10, 5, "夢Ｐが増える"),
			Item("落ち着くハーブ", It_Ef.emo_heal, 5, 10, "感情がみな収まる"),
		};
		// friendSize is set to 3.
		IL.friendSize = 3;
		IL.SkillList = new Skill[] { Skill("いやし", Sk_P.heal, 4, 2), Skill("まもり", Sk_P.guard, 2, 3) };
		// SkillList and ArmList each hold two entries.
		IL.ArmList = new Arm[] { Arm("木の枝", 0, 1, 3), Arm("鍋のふた", -1, 0, 2) };
		Voice v = new Voice();
		// There is a single voice, with one parameter and one value, lasting 3 turns.
		v.Name = "$Pの噂"; v.Para = new int[] { 0 }; v.Val = new float[] { 1.2f }; v.Turn = 3; v.Good = true;
		go.AddComponent<VoiceList>().Id = new Voice[] { v };
		return go;
	}

	// DataList/Ly/Map{層}_{レーン}：歩ける範囲（0〜20、前後とも可）、ドラマ地点10、遭遇5〜7（層0は案内の層で遭遇なし）、アイコン2〜3、ランダムドラマ12〜20
	public static GameObject Map(string path)
	{
		GameObject go = SceneParts.Root(path);
		// The layer is the third character from the end. For "…/Map2_0" it is "2". A two-digit
		// layer such as "Map12_0" also yields "2".
		string ly = path.Substring(path.Length - 3, 1);
		LyData LY = go.AddComponent<LyData>();
		LY.Walkable = new int[] { 0, 20, 3 };
		LY.EncounterType = 97;
		LY.D_Id = new int[] { 0 };
		LY.D_Happen = new int[] { 10 };
		// The random drama is loaded while the map is built. For layer 2 that is
		// "EventDrama/R2_Dice".
		LY.R_List = new GameObject[] { Resources.Load<GameObject>("EventDrama/R" + ly + "_Dice") };
		LY.R_Range = new int[] { 12, 20 };
		LY.E_Series = new int[] { 0 };
		// Layer "0" gets empty encounter id and range arrays; every other layer gets enemy 0
		// within range 5 to 7.
		LY.E_Id = ly == "0" ? new int[0] : new int[] { 0 };
		LY.E_Range = ly == "0" ? new int[0] : new int[] { 5, 7 };
		LY.I_List = new GameObject[] { Resources.Load<GameObject>("FieldIcon/Icon0") };
		LY.I_Range = new int[] { 2, 3 };
		LY.EncountPX = new float[] { 1, 0 };
		LY.RandomPX = new float[] { 0.3f, 0.1f };
		LY.IconPX = new float[] { 1, 0 };
		return go;
	}

	// DataList/Reality/PClist：枕カード
	public static GameObject PClist(string path)
	{
		GameObject go = SceneParts.Root(path);
		PillowCard pc = new PillowCard();
		pc.Name = "見張りの枕";
		// Type and Val are parallel: scope 4, DP 20, capaBelonging 1.
		pc.Type = new PCtype[] { PCtype.scope, PCtype.DP, PCtype.capaBelonging };
		pc.Val = new int[] { 4, 20, 1 };
		go.AddComponent<PClist>().Id = new PillowCard[] { pc };
		return go;
	}

	// DataList/Reality/CharmList：お守り
	public static GameObject CharmList(string path)
	{
		GameObject go = SceneParts.Root(path);
		CharmList cl = go.AddComponent<CharmList>();
		cl.Id = new Charm[11];
		// There are eleven charms, numbered by index. Para cycles through i % 4, so charm 5 has
		// Para 1 and charm 10 has Para 2.
		for (int i = 0; i < cl.Id.Length; i++)
		{
			cl.Id[i] = new Charm();
			cl.Id[i].Name = "お守り" + i;
			cl.Id[i].Para = new int[] { i % 4 };
			cl.Id[i].ParaVal = new int[] { 1 };
			cl.Id[i].Success2D = 7;
		}
		return go;
	}

	// MG/FieldMG：フィールド（タグMG）とスコープ
	public static GameObject FieldMG(string path)
	{
		GameObject go = SceneParts.Root(path);
		go.tag = "MG";
		FieldMG F = go.AddComponent<FieldMG>();
		F.SE = new AudioClip[] { Resources.Load<AudioClip>("Sound/SE/Step0"), Resources.Load<AudioClip>("Sound/SE/Step1") };
		// The Scope object carries both ScopeCtrl and its line Image. Rects, Pos and four LnData
		// texts are its children.
		RectTransform scope = SceneParts.Rect("Scope", go.transform);
		F.Scope = scope.gameObject.AddComponent<ScopeCtrl>();
		F.Scope.Ln = scope.gameObject.AddComponent<Image>();
		F.Scope.Rects = SceneParts.Rect("Rects", scope);
		F.Scope.pos = SceneParts.Rect("Pos", scope);
		F.Scope.lnData = new Text[4];
		for (int i = 0; i < 4; i++) F.Scope.lnData[i] = SceneParts.Text("LnData" + i, scope);
		return go;
	}

	// FieldBackGround/FieldIMG{n}：フィールドの背景（深さで変わる）
	public static GameObject FieldIMG(string path)
	{
		GameObject go = SceneParts.Root(path);
		FieldImg img = go.AddComponent<FieldImg>();
		img.baseColor = new Color(0.1f, 0.1f, 0.2f, 1);
		img.img = new Sprite[] { Resources.Load<Sprite>("Field/Back"), Resources.Load<Sprite>("Field/Road") };
		Gradient g = new Gradient();
		// Both entries hold the same Gradient instance, so a change made through one shows through
		// the other.
		img.color = new Gradient[] { g, g };
		img.posB = new Vector3[] { Vector3.zero, Vector3.zero };
		// Only the second sprite moves and grows: its high position is 40 up and its high scale is
		// 1.5.
		img.posH = new Vector3[] { Vector3.zero, new Vector3(0, 40, 0) };
		img.scaleB = new float[] { 1, 1 };
		img.scaleH = new float[] { 1, 1.5f };
		return go;
	}

	// UI/WayAnime：歩くアニメ
	public static GameObject WayAnime(string path)
	{
		GameObject go = SceneParts.Root(path, true);
		go.AddComponent<Animator>();
		return go;
	}

	// FieldIcon/Icon{n}：フィールドのアイコン（タップでFieldMG.Icon）
	public static GameObject Icon(string path)
	{
		GameObject go = SceneParts.Root(path, true);
		Icon icon = go.AddComponent<Icon>();
		icon.type = 1;
		icon.val = 1;
		go.AddComponent<Image>();
		// A click on the icon calls icon.Tap directly.
		go.AddComponent<Button>().onClick.AddListener(icon.Tap);
		return go;
	}

	// Effect/ParaRect：パラメータの枠
	public static GameObject ParaRect(string path)
	{
		GameObject go = SceneParts.Root(path, true);
		go.AddComponent<Image>();
		return go;
	}

	// Effect/Anger, Sad, Empty, Fear：感情のかけら（タグEMa, EMs, EMe, EMf）
	public static GameObject Emotion(string path)
	{
		GameObject go = SceneParts.Root(path, true);
		string[] names = { "Anger", "Sad", "Empty", "Fear" };
		string[] tags = { "EMa", "EMs", "EMe", "EMf" };
		// The tag is looked up by the object's name in the parallel arrays. The name must be
		// exactly Anger, Sad, Empty or Fear; otherwise IndexOf returns -1 and the index throws.
		go.tag = tags[System.Array.IndexOf(names, go.name)];
		go.AddComponent<Image>();
		go.AddComponent<Rigidbody2D>();
		return go;
	}

	// MG/EventMG：イベント（タグMG）とショップのバー
	public static GameObject EventMG(string path)
	{
		GameObject go = SceneParts.Root(path);
		go.tag = "MG";
		EventMG E = go.AddComponent<EventMG>();
		E.shopBar = SceneParts.Obj("ShopBar", go.transform).AddComponent<Bar>();
		// The Rest image is a child of the bar, while the max image sits on the bar object itself.
		// maxPoint caps the bar at 20.
		E.shopBar.rest = SceneParts.Image("Rest", E.shopBar.transform);
		E.shopBar.max = E.shopBar.gameObject.AddComponent<Image>();
		E.shopBar.maxPoint = 20;
		return go;
	}
}
