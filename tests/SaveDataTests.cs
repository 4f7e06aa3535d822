/*
 * Round-trips global and per-slot records through the PlayerPrefs file, checks that slots never
 * written load as null, that ResetGlobal keeps the value passed to it and refills four slots, and
 * that CalcDate counts days. Each test first points PlayerPrefs.FilePath at a new temp file named
 * with a GUID so no test reads another's save, and parallel runs are switched off because every
 * test assigns that one static path.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests
{
	static string FreshSave()
	{
		var path = Path.Combine(Path.GetTempPath(), "save-" + System.Guid.NewGuid() + ".json");
		PlayerPrefs.FilePath = path;
		return path;
	}

	[Fact]
	public void SlotRecordsAndGlobalRecordsComeBackEqualFromTheFile()
	{
		var path = FreshSave();
		JsDataManager.ResetGlobal(7);
		var g = JsDataManager.LoadGlobalInfo();
		// The first name holds quotes and a newline, so the round trip also covers JSON escaping,
		// read back later through GetName.
		g.FamilyName = "夢野"; g.FirstName = "\"ひかる\"\n"; g.UsingSlot = 2; g.GotMusic[5] = true;
		JsDataManager.SetGlobalInfo(g);
		var gr = JsDataManager.LoadGlobalR();
		gr.KeepWord[3] = 1;
		JsDataManager.SetGlobalR(gr);

		var p = JsDataManager.NewPlayer(2);
		p.HP = 5; p.E_Str = 1.5f; p.Belongings[10] = 9; p.Subjectivity = 0.25f;
		var p2 = JsDataManager.NewPlayerSub(2);
		p2.MG = 6; p2.DramaName = "雨の日"; p2.SetDramaEnd(1, 13, 2); p2.GotSkill[23] = true;
		var pr = JsDataManager.NewPlayerR(2);
		pr.HandleName = "Yume01"; pr.Money = 300; pr.Essay = 16.5f; pr.MessageIsReplyed[99] = 1;
		// SaveScene and its siblings take no slot number, so the slot must come from the records
		// built by the New calls with 2.
		JsDataManager.SaveScene(p);
		JsDataManager.SaveSceneSub(p2);
		JsDataManager.SaveSceneR(pr);

		PlayerPrefs.FilePath = path;	// read again from the file
		// Comparing ToJSON strings checks every field of a record at once rather than one by one.
		Assert.Equal(g.ToJSON(), JsDataManager.LoadGlobalInfo().ToJSON());
		Assert.Equal("\"ひかる\"\n", JsDataManager.GetName(PlayerName.first));
		Assert.Equal(1, JsDataManager.LoadGlobalR().KeepWord[3]);
		Assert.Equal(p.ToJSON(), JsDataManager.LoadPlayer(2).ToJSON());
		Assert.Equal(p2.ToJSON(), JsDataManager.LoadPlayerSub(2).ToJSON());
		Assert.Equal(pr.ToJSON(), JsDataManager.LoadPlayerR(2).ToJSON());
		// SetDramaEnd(1, 13, 2) must come back as index 13 of GetDramaEnd(1) holding 2.
		Assert.Equal(2, JsDataManager.LoadPlayerSub(2).GetDramaEnd(1)[13]);
		// Index 0 was never set yet loads as -1, so a new record fills MessageIsReplyed with -1
		// rather than 0.
		Assert.Equal(-1, JsDataManager.LoadPlayerR(2).MessageIsReplyed[0]);
	}

	[Fact]
	public void ASlotNeverWrittenLoadsAsNull()
	{
		FreshSave();
		Assert.Null(JsDataManager.LoadPlayer(0));
		Assert.Null(JsDataManager.LoadPlayerSub(3));
		Assert.Null(JsDataManager.LoadPlayerR(1));
	}

	[Fact]
	public void ResetGlobalKeepsRMAndWritesEmptyRecordsIntoEverySlot()
	{
		FreshSave();
		JsDataManager.ResetGlobal(15);
		var used = JsDataManager.NewPlayerSub(1);
		used.MG = 6;
		JsDataManager.SaveSceneSub(used);

		// ResetGlobal gets the RM it just read, so 15 must survive while both names fall back to n
		// and the MG written into slot 1 returns to 0.
		JsDataManager.ResetGlobal(JsDataManager.LoadGlobalInfo().RM);
		var g = JsDataManager.LoadGlobalInfo();
		Assert.Equal(15, g.RM);
		Assert.Equal("n", g.FirstName);
		Assert.Equal("n", g.FamilyName);
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(0, JsDataManager.LoadPlayerSub(i).MG);
			Assert.Equal(i, JsDataManager.LoadPlayer(i).Id);
			Assert.Equal(-1, JsDataManager.LoadPlayer(i).Skill[0]);
			Assert.Equal(-1, JsDataManager.LoadPlayerSub(i).PillowCard);
			Assert.NotNull(JsDataManager.LoadPlayerR(i));
		}
	}

	[Fact]
	public void CalcDateCountsFromTheTwentyFifthOfSeptember()
	{
		Assert.Equal(new[] { "9", "25" }, JsDataManager.CalcDate(0));
		// 40 days after 25 September: 5 days reach 30 September, 31 more reach 31 October, and the
		// last 4 land on 4 November.
		Assert.Equal(new[] { "11", "4" }, JsDataManager.CalcDate(40));
	}
}
