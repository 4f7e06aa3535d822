/*
 * Reads and writes save data in PlayerPrefs as JSON strings under GlobalInfo, GlobalR and per-slot
 * keys Player, PlayerSub and PlayerR followed by the slot number. Loads give null when the key is
 * absent, and each save writes under the record's own Id and flushes with PlayerPrefs.Save. The
 * New methods start from an empty JSON object and fill in layer-0 values. ResetGlobal uses them to
 * write a fresh record of each kind into every slot.
 */
using UnityEngine;

// セーブデータ管理（PlayerPrefsにSave_jsonのJSON文字列で保存、スロットは４つ）
public static class JsDataManager
{
	/// <summary>
	/// ResetGlobal fills slots 0 to SlotMax-1, that is 0 to 3.
	/// </summary>
	public const int SlotMax = 4;

	// 全体情報
	public static JsGlobalInfo LoadGlobalInfo()
	{
		if(!PlayerPrefs.HasKey("GlobalInfo")) return null;
		return JsGlobalInfo.CreateFromJSON(PlayerPrefs.GetString("GlobalInfo"));
	}

	public static void SetGlobalInfo(JsGlobalInfo g)
	{
		PlayerPrefs.SetString("GlobalInfo", g.ToJSON());
		PlayerPrefs.Save();
	}

	public static JsGlobalR LoadGlobalR()
	{
		if(!PlayerPrefs.HasKey("GlobalR")) return null;
		return JsGlobalR.CreateFromJSON(PlayerPrefs.GetString("GlobalR"));
	}

	public static void SetGlobalR(JsGlobalR g)
	{
		PlayerPrefs.SetString("GlobalR", g.ToJSON());
		PlayerPrefs.Save();
	}

	// スロット毎の記録（書かれていないスロットはnull）
	public static JsPlayer LoadPlayer(int slot)
	{
		string key = "Player" + slot;
		return PlayerPrefs.HasKey(key) ? JsPlayer.CreateFromJSON(PlayerPrefs.GetString(key)) : null;
	}

	public static JsPlayerSub LoadPlayerSub(int slot)
	{
		string key = "PlayerSub" + slot;
		return PlayerPrefs.HasKey(key) ? JsPlayerSub.CreateFromJSON(PlayerPrefs.GetString(key)) : null;
	}

	public static JsPlayerR LoadPlayerR(int slot)
	{
		string key = "PlayerR" + slot;
		return PlayerPrefs.HasKey(key) ? JsPlayerR.CreateFromJSON(PlayerPrefs.GetString(key)) : null;
	}

	public static void SaveScene(JsPlayer p)
	{
		// The key comes from p.Id, not a slot argument, so the record must carry its slot number.
		PlayerPrefs.SetString("Player" + p.Id, p.ToJSON());
		PlayerPrefs.Save();
	}

	public static void SaveSceneSub(JsPlayerSub p)
	{
		PlayerPrefs.SetString("PlayerSub" + p.Id, p.ToJSON());
		PlayerPrefs.Save();
	}

	public static void SaveSceneR(JsPlayerR p)
	{
		PlayerPrefs.SetString("PlayerR" + p.Id, p.ToJSON());
		PlayerPrefs.Save();
	}

	// 新しい記録（配列の長さはCreateFromJSONと同じ、値は層０）
	public static JsPlayer NewPlayer(int slot)
	{
		JsPlayer p = JsPlayer.CreateFromJSON("{}");
		p.Id = slot;
		p.LV = 1;
		p.MHP = AllLayerParameter.MHP[0];
		p.HP = p.MHP;
		p.DreamTime = AllLayerParameter.DT[0];
		for(var i = 0; i < p.CapaEmotion.Length; i++)
			p.CapaEmotion[i] = AllLayerParameter.CapaEmotion[0];
		p.Voice = -1;
		// Only the first two Skill and Arm entries are set to -1; any later entries keep their
		// parsed values.
		for(var i = 0; i < 2; i++)
		{
			p.Skill[i] = -1;
			p.Arm[i] = -1;
		}
		return p;
	}

	public static JsPlayerSub NewPlayerSub(int slot)
	{
		JsPlayerSub p = JsPlayerSub.CreateFromJSON("{}");
		p.Id = slot;
		p.DramaName = string.Empty;
		p.PillowCard = -1;
		p.CapaBelongings = AllLayerParameter.CapaBelongings[0];
		return p;
	}

	public static JsPlayerR NewPlayerR(int slot)
	{
		JsPlayerR p = JsPlayerR.CreateFromJSON("{}");
		p.Id = slot;
		p.HandleName = string.Empty;
		p.DeadText = string.Empty;
		for(var i = 0; i < p.MessageIsReplyed.Length; i++)
			p.MessageIsReplyed[i] = -1;
		return p;
	}

	// 全消去（課金額のみ引き継ぎ、名前は未設定"n"、全スロットは空の記録）
	public static void ResetGlobal(int rm)
	{
		// DeleteAll runs first, so only rm survives from the old data; every other PlayerPrefs key
		// is removed, not only this class's.
		PlayerPrefs.DeleteAll();
		JsGlobalInfo g = JsGlobalInfo.CreateFromJSON("{}");
		g.RM = rm;
		g.FamilyName = "n";
		g.FirstName = "n";
		SetGlobalInfo(g);
		SetGlobalR(JsGlobalR.CreateFromJSON("{}"));
		for(var i = 0; i < SlotMax; i++)
		{
			SaveScene(NewPlayer(i));
			SaveSceneSub(NewPlayerSub(i));
			SaveSceneR(NewPlayerR(i));
		}
	}

	public static string GetName(PlayerName type)
	{
		// Needs GlobalInfo to have been saved, since LoadGlobalInfo returns null without it.
		return LoadGlobalInfo().GetName(type);
	}

	// 経過日数から日付（０日目＝9/25）｛月, 日｝
	public static string[] CalcDate(int day)
	{
		System.DateTime d = new System.DateTime(2015, 9, 25).AddDays(day);
		// Month and day come back as plain numbers without zero padding.
		return new string[] { d.Month.ToString(), d.Day.ToString() };
	}
}
