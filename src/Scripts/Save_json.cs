/*
 * Serializes five plain data classes to and from JSON text using SimpleJSON. Each ToJSON starts
 * from an empty object, writes scalars under their field names, builds each array element by
 * element, and returns the result of ToString. Each static CreateFromJSON parses such text into a
 * new instance, reading the same keys and allocating every array at a fixed length before filling
 * it by index. Written arrays follow their current length while read arrays use those fixed sizes,
 * so a round trip keeps values only up to each fixed size. JsGlobalInfo and JsPlayerSub add small
 * accessors over name parts and over six per-layer arrays.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Plain field record; ToJSON and CreateFromJSON must use identical key strings, because a key read
/// under a different name than it was written under loads as zero or false instead of failing.
/// </summary>
[System.Serializable]
public class JsGlobalInfo
{
	public int RM;
	public int UsingSlot;

	public string FamilyName;	// 姓
	public string FirstName;	// 名

	/// <summary>
	/// ToJSON writes it at its current length, but CreateFromJSON always rebuilds it with 40
	/// entries.
	/// </summary>
	public bool[] GotMusic;	// オーケストラモード用

	/// <summary>
	/// Rebuilt with 20 entries on load, whatever length was saved.
	/// </summary>
	public bool[] Achievement;		// 実績
																
	public bool GuideEnd;

	public virtual string ToJSON()
	{
		// Parsing "{}" yields an empty JSON object; assigning through node["key"] then adds that
		// key, so no key exists until it is set below.
		JSONNode node = JSON.Parse("{}");

		node["RM"].AsInt = RM;
		node["UsingSlot"].AsInt = UsingSlot;

		node["FamilyName"] = FamilyName;
		node["FirstName"] = FirstName;

		// Assigning to an index past the end of a JSONArray appends, so this loop builds the array
		// in order; GotMusic must be non-null or reading Length throws.
		var node1 = new JSONArray();
		for(var i = 0; i < GotMusic.Length; i++)
			node1[i].AsBool = GotMusic[i];
		// AsArray returns the same node typed as JSONArray, so the built array is attached under
		// the key as it is.
		node["GotMusic"] = node1.AsArray;

		// The variable is reused for a fresh array; the previous one is already attached to node,
		// so it is not overwritten.
		node1 = new JSONArray();
		for(var i = 0; i < Achievement.Length; i++)
			node1[i].AsBool = Achievement[i];
		node["Achievement"] = node1.AsArray;
		node["GuideEnd"].AsBool = GuideEnd;

		// The returned text is what CreateFromJSON expects; each key written here is read back
		// there.
		return node.ToString();
	}

	public static JsGlobalInfo CreateFromJSON(string jsonStr)
	{
		// Keys or indices absent from the parsed text read through SimpleJSON's AsInt and AsBool
		// as zero and false, so input lacking some keys still produces an instance.
		JSONNode node = JSON.Parse( jsonStr );

		JsGlobalInfo jsonData = new JsGlobalInfo();

		jsonData.RM = node["RM"].AsInt;
		jsonData.UsingSlot = node["UsingSlot"].AsInt;

		jsonData.FamilyName = node["FamilyName"];
		jsonData.FirstName = node["FirstName"];

		// Always 40 entries, whatever length was saved: extra saved values are dropped and absent
		// ones become false. Example: a saved 30-entry array loads as its 30 values followed by 10
		// false.
		jsonData.GotMusic = new bool[40];
		for(var i = 0; i < jsonData.GotMusic.Length; i++)
			jsonData.GotMusic[i] = node["GotMusic"][i].AsBool;

		// Fixed at 20 on load, with the same drop-or-pad behaviour as GotMusic.
		jsonData.Achievement = new bool[20];
		for(var i = 0; i < jsonData.Achievement.Length; i++)
			jsonData.Achievement[i] = node["Achievement"][i].AsBool;
		jsonData.GuideEnd = node["GuideEnd"].AsBool;

		return jsonData;
	}

	// 名前取得
	public virtual string GetName(PlayerName type)
	{
		// Stays null for any value the switch does not handle, so callers receive null in that
		// case.
		string retStr = null;

		switch(type) {
			case PlayerName.family:	// 姓
				retStr = FamilyName;
				break;
			case PlayerName.family1:	// 姓（一文字）
				// Needs FamilyName to be non-null with at least one character; an empty string
				// makes Substring throw ArgumentOutOfRangeException.
				retStr = FamilyName.Substring(0, 1);
				break;
			case PlayerName.first:	// 名
				retStr = FirstName;
				break;
			case PlayerName.first2:	// 名
				// Inside this branch Length is at least 2, so Min always yields 2 and the result
				// is the first two characters: "ABC" gives "AB"; a one-character or empty name is
				// returned whole. A null FirstName throws on Length.
				if(FirstName.Length > 1)
					retStr = FirstName.Substring(0, Mathf.Min(2, FirstName.Length));
				else
					retStr = FirstName;
				break;
			case PlayerName.full:	// 姓名
				// String concatenation treats a null part as empty, so this case does not throw on
				// null names.
				retStr = FamilyName + FirstName;
				break;
		}

		return retStr;
	}
}

/// <summary>
/// Wraps one int array; its only JSON key is KeepWord.
/// </summary>
[System.Serializable]
public class JsGlobalR
{
	public int[] KeepWord;	// キーワードドリームで使おうと思って取っておいたワード

	public virtual string ToJSON()
	{
		JSONNode node = JSON.Parse("{}");

		// Written element by element at KeepWord's current length; a null KeepWord throws on
		// Length.
		var node1 = new JSONArray();
		for(var i = 0; i < KeepWord.Length; i++)
			node1[i].AsInt = KeepWord[i];
		node["KeepWord"] = node1.AsArray;
		
		return node.ToString();
	}

	public static JsGlobalR CreateFromJSON(string jsonStr)
	{
		JSONNode node = JSON.Parse( jsonStr );

		JsGlobalR jsonData = new JsGlobalR();

		// Loaded as exactly 2000 ints: indices beyond the saved array read as 0, and saved entries
		// past index 1999 are ignored.
		jsonData.KeepWord = new int[2000];
		for(var i = 0; i < jsonData.KeepWord.Length; i++)
			jsonData.KeepWord[i] = node["KeepWord"][i].AsInt;
		
		return jsonData;
	}
}

/// <summary>
/// Mostly scalars plus seven arrays; four arrays are written by their length, while Skill, Arm and
/// SkillCooling are always written as exactly two entries.
/// </summary>
[System.Serializable]
public class JsPlayer
{
	public int Id;		// 主人公

	public int Depth;						// 深度（０：現実界１：精神界）
	public int[] SceneSub;			// 各シーンのサブ番号
	public int EventTimeline;				// 何時のイベントだったのか
	public int EventState;					// 何時の時点で終わったのか

	public int HP;						// 活力
	public int MHP;						// 最大活力
	public int Confidence;				// 自信
	public int Hope;					// やる気
	public int Courage;					// 勇気
	public int Talk;					// 社交性

	public int DP;						// 行動力

	public int LV;						// レベル
	public int EXP;						// 経験値

	public int DreamTime;				// 就寝時間（起床時間）

	public int[] CapaEmotion;				// 「喜〜怒哀〜楽」
	public int[] EmotionDmg;				// 「喜〜怒哀〜楽」

	public int Emotion;					// 感情

	public int Voice;					// 内なる言葉（装備品が変化　⇒　表示される言葉が変化）	
	public int VoiceTurn;				// 内なる言葉の効果ターン数

	public int[] Belongings;	// 所持個数

	public int[] Skill;		// スキル	-1 = なし
	public int[] Arm;			// 武器	-1 = なし

	public int Friend;					// 友人

	public int E_HP;					// 敵の活力
	public float E_Str;				// 敵の攻撃力

	public int E_Turn;				// 効果残りターン
	public int E_Reduce;				// 敵弱体化　攻撃力の変化値
	public int E_ReduceTurn;			// 敵弱体化　ターン

	public int[] SkillCooling;	// スキルのクールタイム

	public float Subjectivity;		// 主観性（0〜10　ｎが小さい方が主観的）
	public float Flexibility;	// 柔軟性

	public virtual string ToJSON()
	{
		JSONNode node = JSON.Parse("{}");

		node["Id"].AsInt = Id;

		node["Depth"].AsInt = Depth;
		// SceneSub is written at its current length but read back as 4 entries.
		var node1 = new JSONArray();
		for(var i = 0; i < SceneSub.Length; i++)
			node1[i].AsInt = SceneSub[i];
		node["SceneSub"] = node1.AsArray;
		node["EventTimeline"].AsInt = EventTimeline;
		node["EventState"].AsInt = EventState;

		node["HP"].AsInt = HP;
		node["MHP"].AsInt = MHP;
		node["Confidence"].AsInt = Confidence;
		node["Hope"].AsInt = Hope;
		node["Courage"].AsInt = Courage;
		node["Talk"].AsInt = Talk;

		node["DP"].AsInt = DP;

		node["LV"].AsInt = LV;
		node["EXP"].AsInt = EXP;

		node["DreamTime"].AsInt = DreamTime;

		node1 = new JSONArray();;
		// CapaEmotion and EmotionDmg go out at their own lengths; loading keeps four of each.
		for(var i = 0; i < CapaEmotion.Length; i++)
			node1[i].AsInt = CapaEmotion[i];
		node["CapaEmotion"] = node1.AsArray;
		node1 = new JSONArray();;
		for(var i = 0; i < EmotionDmg.Length; i++)
			node1[i].AsInt = EmotionDmg[i];
		node["EmotionDmg"] = node1.AsArray;

		node["Emotion"].AsInt = Emotion;

		node["Voice"].AsInt = Voice;
		node["VoiceTurn"].AsInt =VoiceTurn;

		node1 = new JSONArray();;
		// Belongings is saved at its length and reloaded as 11 entries.
		for(var i = 0; i < Belongings.Length; i++)
			node1[i].AsInt = Belongings[i];
		node["Belongings"] = node1.AsArray;

		node1 = new JSONArray();;
		// Only indices 0 and 1 are written here, unlike the length-driven loops above; Skill, Arm
		// and SkillCooling each need at least two elements or indexing throws, and any third
		// element is not saved.
		for(var i = 0; i < 2; i++)
			node1[i].AsInt = Skill[i];
		node["Skill"] = node1.AsArray;
		node1 = new JSONArray();;
		for(var i = 0; i < 2; i++)
			node1[i].AsInt = Arm[i];
		node["Arm"] = node1.AsArray;

		node["Friend"].AsInt = Friend;

		node["E_HP"].AsInt = E_HP;
		// E_Str, Subjectivity and Flexibility are the float-valued keys; they use AsFloat both
		// here and in CreateFromJSON.
		node["E_Str"].AsFloat = E_Str;

		node["E_Turn"].AsInt = E_Turn;
		node["E_Reduce"].AsInt = E_Reduce;
		node["E_ReduceTurn"].AsInt = E_ReduceTurn;

		node1 = new JSONArray();;
		for(var i = 0; i < 2; i++)
			node1[i].AsInt = SkillCooling[i];
		node["SkillCooling"] = node1.AsArray;

		node["Subjectivity"].AsFloat = Subjectivity;
		node["Flexibility"].AsFloat = Flexibility;
		return node.ToString();
	}

	/// <summary>
	/// Mirrors ToJSON key by key, with fixed array sizes: SceneSub, CapaEmotion and EmotionDmg 4,
	/// Belongings 11, Skill, Arm and SkillCooling 2.
	/// </summary>
	public static JsPlayer CreateFromJSON(string jsonStr)
	{
		JSONNode node = JSON.Parse( jsonStr );

		JsPlayer jsonData = new JsPlayer();

		jsonData.Id = node["Id"].AsInt;

		jsonData.Depth = node["Depth"].AsInt;
		jsonData.SceneSub = new int[4];
		for(var i = 0; i < jsonData.SceneSub.Length; i++)
			jsonData.SceneSub[i] = node["SceneSub"][i].AsInt;
		jsonData.EventTimeline = node["EventTimeline"].AsInt;
		jsonData.EventState = node["EventState"].AsInt;

		jsonData.HP = node["HP"].AsInt;
		jsonData.MHP = node["MHP"].AsInt;
		jsonData.Confidence = node["Confidence"].AsInt;
		jsonData.Hope = node["Hope"].AsInt;
		jsonData.Courage = node["Courage"].AsInt;
		jsonData.Talk = node["Talk"].AsInt;

		jsonData.DP = node["DP"].AsInt;

		jsonData.LV = node["LV"].AsInt;
		jsonData.EXP = node["EXP"].AsInt;

		jsonData.DreamTime = node["DreamTime"].AsInt;

		jsonData.CapaEmotion = new int[4];
		// These loops use the literal 4 instead of the array length, so the bound and the
		// allocation must be changed together.
		for(var i = 0; i < 4; i++)
			jsonData.CapaEmotion[i] = node["CapaEmotion"][i].AsInt;
		jsonData.EmotionDmg = new int[4];
		for(var i = 0; i < 4; i++)
			jsonData.EmotionDmg[i] = node["EmotionDmg"][i].AsInt;

		jsonData.Emotion = node["Emotion"].AsInt;

		jsonData.Voice = node["Voice"].AsInt;
		jsonData.VoiceTurn = node["VoiceTurn"].AsInt;

		jsonData.Belongings = new int[11];
		for(var i = 0; i < 11; i++)
			jsonData.Belongings[i] = node["Belongings"][i].AsInt;

		// Two entries each for Skill, Arm and SkillCooling, matching the two written by ToJSON, so
		// these three arrays round-trip exactly.
		jsonData.Skill = new int[2];
		for(var i = 0; i < 2; i++)
			jsonData.Skill[i] = node["Skill"][i].AsInt;
		jsonData.Arm = new int[2];
		for(var i = 0; i < 2; i++)
			jsonData.Arm[i] = node["Arm"][i].AsInt;

		jsonData.Friend = node["Friend"].AsInt;

		jsonData.E_HP = node["E_HP"].AsInt;
		jsonData.E_Str = node["E_Str"].AsFloat;

		jsonData.E_Turn = node["E_Turn"].AsInt;
		jsonData.E_Reduce = node["E_Reduce"].AsInt;
		jsonData.E_ReduceTurn = node["E_ReduceTurn"].AsInt;

		jsonData.SkillCooling = new int[2];
		for(var i = 0; i < 2; i++)
			jsonData.SkillCooling[i] = node["SkillCooling"][i].AsInt;

		jsonData.Subjectivity = node["Subjectivity"].AsFloat;
		jsonData.Flexibility = node["Flexibility"].AsFloat;

		return jsonData;
	}
}

/// <summary>
/// Largest record: scalars, two strings and sixteen flag or count arrays, all saved at their
/// current lengths and reloaded at fixed sizes.
/// </summary>
[System.Serializable]
public class JsPlayerR
{
	public int Id;	// 主人公

	public string HandleName;	// プレイヤー固有名（BBS用）

	public int Day;			// 経過日数

	public int TL_Day;		// 経過日数（時間の破れ）
	public int TL;			// リセットタイムライン
	public string DeadText;	// 死亡時のセリフ（自殺しない限り、死ぬ理由は必ずどちらかになる）

	public bool[] WorkFlg;	// バイトしたかしてないか

	public int Money;	// お金		
	public int Motivation;	// やる気
						
	public bool[] BaggageFlg;	// 所持品

	public int[] ShopItem1;	// お薬
	public bool[] ShopItem2;	// 補助
	public bool[] ShopItem3;	// 武器
								// 使わない「●●の鉤爪」以外
	public bool[] ShopItem3_Nui;	// 自作アイテム
	public bool[] ShopItem4;	// 服

	public bool[] Charm;	// お守り全般
	public int[] Motto;		// 座右の銘（３つまで）	
	public int[] RoomBack;		// ひかるの部屋
	public float Essay;		// エッセイの進捗

	public int[] Food;	//『隠岐の』シリーズ

	public float BaseConf;			// 基礎自信
	public float BaseHope;			// 基礎やる気
	public float BaseCour;			// 基礎勇気
	public float BaseTalk;			// 基礎社交性

	public int BaseDT;					// 基礎事前行動力（勉強したとか）

	public int BaseMHP;					// 基礎最大活力

	public int[] BaseUpEmotion;		// 基礎上昇感情


	public bool[] RealityDramaFlg;	// 現実のドラマ

	public bool[] LetterWritten;	// 手紙

	public int[] MessageReceived;	// フィルの送ってきたメッセージ
	public bool[] MessageIsRead;	// フィルの送ってきたメッセージを読んだかどうか
	public int[] MessageIsReplyed;	// 返信

	public virtual string ToJSON()
	{
		JSONNode node = JSON.Parse("{}");

		node["Id"].AsInt = Id;
		node["HandleName"] = HandleName;

		node["Day"].AsInt = Day;

		node["TL_Day"].AsInt = TL_Day;
		node["TL"].AsInt = TL;
		node["DeadText"] = DeadText;

		// From here on every array is written by its own Length, so each must be non-null before
		// ToJSON is called.
		var node1 = new JSONArray();
		for(var i = 0; i < WorkFlg.Length; i++)
			node1[i].AsBool = WorkFlg[i];
		node["WorkFlg"] = node1.AsArray;

		node["Money"].AsInt = Money;
		node["Motivation"].AsInt = Motivation;

		node1 = new JSONArray();
		for(var i = 0; i < BaggageFlg.Length; i++)
			node1[i].AsBool = BaggageFlg[i];
		node["BaggageFlg"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < ShopItem1.Length; i++)
			node1[i].AsInt = ShopItem1[i];
		node["ShopItem1"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < ShopItem2.Length; i++)
			node1[i].AsBool = ShopItem2[i];
		node["ShopItem2"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < ShopItem3.Length; i++)
			node1[i].AsBool = ShopItem3[i];
		node["ShopItem3"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < ShopItem3_Nui.Length; i++)
			node1[i].AsBool = ShopItem3_Nui[i];
		node["ShopItem3_Nui"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < ShopItem4.Length; i++)
			node1[i].AsBool = ShopItem4[i];
		node["ShopItem4"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < Charm.Length; i++)
			node1[i].AsBool = Charm[i];
		node["Charm"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < Motto.Length; i++)
			node1[i].AsInt = Motto[i];
		node["Motto"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < RoomBack.Length; i++)
			node1[i].AsInt = RoomBack[i];
		node["RoomBack"] = node1.AsArray;
		node["Essay"].AsFloat = Essay;

		node1 = new JSONArray();
		for(var i = 0; i < Food.Length; i++)
			node1[i].AsInt = Food[i];
		node["Food"] = node1.AsArray;

		node["BaseConf"].AsFloat = BaseConf;
		node["BaseHope"].AsFloat = BaseHope;
		node["BaseCour"].AsFloat = BaseCour;
		node["BaseTalk"].AsFloat = BaseTalk;

		node["BaseDT"].AsInt = BaseDT;

		node["BaseMHP"].AsInt = BaseMHP;

		node1 = new JSONArray();
		for(var i = 0; i < BaseUpEmotion.Length; i++)
			node1[i].AsInt = BaseUpEmotion[i];
		node["BaseUpEmotion"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < RealityDramaFlg.Length; i++)
			node1[i].AsBool = RealityDramaFlg[i];
		node["RealityDramaFlg"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < LetterWritten.Length; i++)
			node1[i].AsBool = LetterWritten[i];
		node["LetterWritten"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < MessageReceived.Length; i++)
			node1[i].AsInt = MessageReceived[i];
		node["MessageReceived"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < MessageIsRead.Length; i++)
			node1[i].AsBool = MessageIsRead[i];
		node["MessageIsRead"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < MessageIsReplyed.Length; i++)
			node1[i].AsInt = MessageIsReplyed[i];
		node["MessageIsReplyed"] = node1.AsArray;

		return node.ToString();
	}

	public static JsPlayerR CreateFromJSON(string jsonStr)
	{
		JSONNode node = JSON.Parse( jsonStr );

		JsPlayerR jsonData = new JsPlayerR();

		jsonData.Id = node["Id"].AsInt;
		jsonData.HandleName = node["HandleName"];

		jsonData.Day = node["Day"].AsInt;

		jsonData.TL_Day = node["TL_Day"].AsInt;
		jsonData.TL = node["TL"].AsInt;
		jsonData.DeadText = node["DeadText"];

		// Sizes allocated in this method: WorkFlg 3, BaggageFlg 100, ShopItem1 4, ShopItem2,
		// ShopItem3 and ShopItem4 20, ShopItem3_Nui 6, Charm 15, Motto 3, RoomBack 4, Food 4,
		// BaseUpEmotion 4, RealityDramaFlg 10, LetterWritten 13, and the three message arrays 100
		// each. Longer saved arrays are cut to these sizes; shorter ones are padded with 0 or
		// false.
		jsonData.WorkFlg = new bool[3];
		for(var i = 0; i < jsonData.WorkFlg.Length; i++)
			jsonData.WorkFlg[i] = node["WorkFlg"][i].AsBool;

		jsonData.Money = node["Money"].AsInt;
		jsonData.Motivation = node["Motivation"].AsInt;

		jsonData.BaggageFlg = new bool[100];
		for(var i = 0; i < jsonData.BaggageFlg.Length; i++)
			jsonData.BaggageFlg[i] = node["BaggageFlg"][i].AsBool;

		jsonData.ShopItem1 = new int[4];
		for(var i = 0; i < jsonData.ShopItem1.Length; i++)
			jsonData.ShopItem1[i] = node["ShopItem1"][i].AsInt;
		jsonData.ShopItem2 = new bool[20];
		for(var i = 0; i < jsonData.ShopItem2.Length; i++)
			jsonData.ShopItem2[i] = node["ShopItem2"][i].AsBool;
		jsonData.ShopItem3 = new bool[20];
		for(var i = 0; i < jsonData.ShopItem3.Length; i++)
			jsonData.ShopItem3[i] = node["ShopItem3"][i].AsBool;
		jsonData.ShopItem3_Nui = new bool[6];
		for(var i = 0; i < jsonData.ShopItem3_Nui.Length; i++)
			jsonData.ShopItem3_Nui[i] = node["ShopItem3_Nui"][i].AsBool;
		jsonData.ShopItem4 = new bool[20];
		for(var i = 0; i < jsonData.ShopItem4.Length; i++)
			jsonData.ShopItem4[i] = node["ShopItem4"][i].AsBool;

		jsonData.Charm = new bool[15];
		for(var i = 0; i < jsonData.Charm.Length; i++)
			jsonData.Charm[i] = node["Charm"][i].AsBool;
		jsonData.Motto = new int[3];
		for(var i = 0; i < jsonData.Motto.Length; i++)
			jsonData.Motto[i] = node["Motto"][i].AsInt;		

		jsonData.RoomBack = new int[4];
		for(var i = 0; i < jsonData.RoomBack.Length; i++)
			jsonData.RoomBack[i] = node["RoomBack"][i].AsInt;
		jsonData.Essay = node["Essay"].AsFloat;

		jsonData.Food = new int[4];
		for(var i = 0; i < jsonData.Food.Length; i++)
			jsonData.Food[i] = node["Food"][i].AsInt;

		jsonData.BaseConf = node["BaseConf"].AsFloat;
		jsonData.BaseHope = node["BaseHope"].AsFloat;
		jsonData.BaseCour = node["BaseCour"].AsFloat;
		jsonData.BaseTalk = node["BaseTalk"].AsFloat;

		jsonData.BaseDT = node["BaseDT"].AsInt;

		jsonData.BaseMHP = node["BaseMHP"].AsInt;

		jsonData.BaseUpEmotion = new int[4];
		for(var i = 0; i < jsonData.BaseUpEmotion.Length; i++)
			jsonData.BaseUpEmotion[i] = node["BaseUpEmotion"][i].AsInt;

		jsonData.RealityDramaFlg = new bool[10];
		for(var i = 0; i < jsonData.RealityDramaFlg.Length; i++)
			jsonData.RealityDramaFlg[i] = node["RealityDramaFlg"][i].AsBool;

		jsonData.LetterWritten = new bool[13];
		for(var i = 0; i < jsonData.LetterWritten.Length; i++)
			jsonData.LetterWritten[i] = node["LetterWritten"][i].AsBool;

		// MessageReceived, MessageIsRead and MessageIsReplyed are loaded with the same length of
		// 100, so one index is valid in all three.
		jsonData.MessageReceived = new int[100];
		for(var i = 0; i < jsonData.MessageReceived.Length; i++)
			jsonData.MessageReceived[i] = node["MessageReceived"][i].AsInt;
		jsonData.MessageIsRead = new bool[100];
		for(var i = 0; i < jsonData.MessageIsRead.Length; i++)
			jsonData.MessageIsRead[i] = node["MessageIsRead"][i].AsBool;
		jsonData.MessageIsReplyed = new int[100];
		for(var i = 0; i < jsonData.MessageIsReplyed.Length; i++)
			jsonData.MessageIsReplyed[i] = node["MessageIsReplyed"][i].AsInt;

		return jsonData;
	}
}

/// <summary>
/// Scalars, one string, nine arrays, and two helpers that pick one of the six DramaEnd arrays by
/// layer number.
/// </summary>
[System.Serializable]
public class JsPlayerSub
{
	public int Id;	// 主人公

	public int MG;					// ミニゲーム
	public int HikaruCall;					// ひかるからチャット来た	
	public int Layer;				// 今どこにいるかの層

	public int Lane;				// 精神界探索の足場

	public int DramaId;				// 現在進行中の

	public string DramaName;		// 現在発生中の

	public int EnemyId;				// 遭遇中の人影

	public int ShopEXP;					// NK砂時計の経験値
	public int ShopLV;					// NK砂時計のレベル

	public int CatEXP;					// NK呪猫の経験値

	public int PillowCard;				// 秋君からもらったカード
	public int FieldScope;				// 精神界探索範囲

	public bool BattleScope;				// 精神界探索範囲　戦闘時のみ見える範囲

	public int CapaBelongings;					// カバンの容量


	public int[] KeepWordTemp;	// キーワードドリアイテム記憶用

	public int[] FriendLV;		// 友人の仲の良さ

	public int[] DramaEnd0;	// ドラマ終了済か（現実界用）
	public int[] DramaEnd1;	// ドラマ終了済か
	public int[] DramaEnd2;	// ドラマ終了済か
	public int[] DramaEnd3;	// ドラマ終了済か
	public int[] DramaEnd4;	// ドラマ終了済か
	public int[] DramaEnd5;	// ドラマ終了済か

	public bool[] GotSkill;	// スキル

	public virtual string ToJSON()
	{
		JSONNode node = JSON.Parse("{}");

		node["Id"].AsInt = Id;

		node["MG"].AsInt = MG;
		node["HikaruCall"].AsInt = HikaruCall;
		node["Layer"].AsInt = Layer;

		node["Lane"].AsInt = Lane;

		node["DramaId"].AsInt = DramaId;
		node["DramaName"] = DramaName;

		node["EnemyId"].AsInt = EnemyId;

		node["ShopEXP"].AsInt = ShopEXP;
		node["ShopLV"].AsInt = ShopLV;

		node["CatEXP"].AsInt = CatEXP;

		node["PillowCard"].AsInt = PillowCard;
		node["FieldScope"].AsInt = FieldScope;
		node["BattleScope"].AsBool = BattleScope;

		node["CapaBelongings"].AsInt = CapaBelongings;

		// All nine arrays are written at their current lengths, so none may be null.
		var node1 = new JSONArray();
		for(var i = 0; i < KeepWordTemp.Length; i++)
			node1[i].AsInt = KeepWordTemp[i];
		node["KeepWordTemp"] = node1.AsArray;

		node1 = new JSONArray();;
		for(var i = 0; i < FriendLV.Length; i++)
			node1[i].AsInt = FriendLV[i];
		node["FriendLV"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < DramaEnd0.Length; i++)
			node1[i].AsInt = DramaEnd0[i];
		node["DramaEnd0"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < DramaEnd1.Length; i++)
			node1[i].AsInt = DramaEnd1[i];
		node["DramaEnd1"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < DramaEnd2.Length; i++)
			node1[i].AsInt = DramaEnd2[i];
		node["DramaEnd2"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < DramaEnd3.Length; i++)
			node1[i].AsInt = DramaEnd3[i];
		node["DramaEnd3"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < DramaEnd4.Length; i++)
			node1[i].AsInt = DramaEnd4[i];
		node["DramaEnd4"] = node1.AsArray;
		node1 = new JSONArray();
		for(var i = 0; i < DramaEnd5.Length; i++)
			node1[i].AsInt = DramaEnd5[i];
		node["DramaEnd5"] = node1.AsArray;

		node1 = new JSONArray();
		for(var i = 0; i < GotSkill.Length; i++)
			node1[i].AsBool = GotSkill[i];
		node["GotSkill"] = node1.AsArray;

		return node.ToString();
	}

	public static JsPlayerSub CreateFromJSON(string jsonStr)
	{
		JSONNode node = JSON.Parse( jsonStr );

		JsPlayerSub jsonData = new JsPlayerSub();

		jsonData.Id = node["Id"].AsInt;

		jsonData.MG = node["MG"].AsInt;
		jsonData.HikaruCall = node["HikaruCall"].AsInt;
		jsonData.Layer = node["Layer"].AsInt;

		jsonData.Lane = node["Lane"].AsInt;

		jsonData.DramaId = node["DramaId"].AsInt;
		jsonData.DramaName = node["DramaName"];

		jsonData.EnemyId = node["EnemyId"].AsInt;

		jsonData.ShopEXP = node["ShopEXP"].AsInt;
		jsonData.ShopLV = node["ShopLV"].AsInt;

		jsonData.CatEXP = node["CatEXP"].AsInt;

		jsonData.PillowCard = node["PillowCard"].AsInt;
		jsonData.FieldScope = node["FieldScope"].AsInt;
		jsonData.BattleScope = node["BattleScope"].AsBool;

		jsonData.CapaBelongings = node["CapaBelongings"].AsInt;

		// Loaded sizes here: KeepWordTemp 100, FriendLV 9 and GotSkill 24; the DramaEnd sizes
		// follow below.
		jsonData.KeepWordTemp = new int[100];
		for(var i = 0; i < jsonData.KeepWordTemp.Length; i++)
			jsonData.KeepWordTemp[i] = node["KeepWordTemp"][i].AsInt;

		jsonData.FriendLV = new int[9];
		for(var i = 0; i < 9; i++)
			jsonData.FriendLV[i] = node["FriendLV"][i].AsInt;

		// DramaEnd0 gets 4 entries, DramaEnd1 14, and DramaEnd2 to DramaEnd5 10 each; after
		// loading, these sizes bound the dramaId accepted by SetDramaEnd.
		jsonData.DramaEnd0 = new int[4];
		for(var i = 0; i < jsonData.DramaEnd0.Length; i++)
			jsonData.DramaEnd0[i] = node["DramaEnd0"][i].AsInt;
		jsonData.DramaEnd1 = new int[14];
		for(var i = 0; i < jsonData.DramaEnd1.Length; i++)
			jsonData.DramaEnd1[i] = node["DramaEnd1"][i].AsInt;
		jsonData.DramaEnd2 = new int[10];
		for(var i = 0; i < jsonData.DramaEnd2.Length; i++)
			jsonData.DramaEnd2[i] = node["DramaEnd2"][i].AsInt;
		jsonData.DramaEnd3 = new int[10];
		for(var i = 0; i < jsonData.DramaEnd3.Length; i++)
			jsonData.DramaEnd3[i] = node["DramaEnd3"][i].AsInt;
		jsonData.DramaEnd4 = new int[10];
		for(var i = 0; i < jsonData.DramaEnd4.Length; i++)
			jsonData.DramaEnd4[i] = node["DramaEnd4"][i].AsInt;
		jsonData.DramaEnd5 = new int[10];
		for(var i = 0; i < jsonData.DramaEnd5.Length; i++)
			jsonData.DramaEnd5[i] = node["DramaEnd5"][i].AsInt;

		jsonData.GotSkill = new bool[24];
		for(var i = 0; i < jsonData.GotSkill.Length; i++)
			jsonData.GotSkill[i] = node["GotSkill"][i].AsBool;		

		return jsonData;
	}


	/// <summary>
	/// Returns the stored array itself, not a copy, so writes into the result change this object;
	/// ly outside 0 to 5 returns null.
	/// </summary>
	public virtual int[] GetDramaEnd(int ly)
	{
		int[] dramaEnd = null;

		switch(ly) {
			case 0:
				dramaEnd = DramaEnd0;
				break;
			case 1:
				dramaEnd = DramaEnd1;
				break;
			case 2:
				dramaEnd = DramaEnd2;
				break;
			case 3:
				dramaEnd = DramaEnd3;
				break;
			case 4:
				dramaEnd = DramaEnd4;
				break;
			case 5:
				dramaEnd = DramaEnd5;
				break;
		}

		return dramaEnd;
	}

	/// <summary>
	/// Sets one entry in the array chosen by ly; ly outside 0 to 5 changes nothing, while dramaId
	/// must lie inside the chosen array (for example 0 to 13 for ly 1 after loading) or
	/// IndexOutOfRangeException is thrown.
	/// </summary>
	public virtual void SetDramaEnd(int ly, int dramaId, int flg)
	{
		switch(ly) {
			case 0:	// 現実界
				DramaEnd0[dramaId] = flg;
				break;
			case 1:	// 精神界
				DramaEnd1[dramaId] = flg;
				break;
			case 2:	// 精神界
				DramaEnd2[dramaId] = flg;
				break;
			case 3:	// 精神界
				DramaEnd3[dramaId] = flg;
				break;
			case 4:	// 精神界
				DramaEnd4[dramaId] = flg;
				break;
			case 5:	// 精神界
				DramaEnd5[dramaId] = flg;
				break;
		}
	}
}
