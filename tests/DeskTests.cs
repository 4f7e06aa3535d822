/*
 * Desk tests start the R_Table scene with slot 0 at MG 6 and with the global records loaded. Each
 * test can set RM, music, kept words or slot-0 values before saving, and then sits down at Desk4.
 * Every desk or PC entry is clicked twice before it acts. Results are checked on screen and in the
 * saved global and slot records.
 */
using System;
using Xunit;

public class DeskTests
{
	// Slot 0 at the desk (MG 6); change adjusts the records before they are saved. Sits down.
	static Play Desk(Action<JsGlobalInfo, JsGlobalR, JsPlayerR> change)
	{
		return new Play("R_Table", path =>
		{
			var g = JsDataManager.LoadGlobalInfo();
			var gr = JsDataManager.LoadGlobalR();
			var p = JsDataManager.NewPlayer(0);
			var p2 = JsDataManager.NewPlayerSub(0);
			var pr = JsDataManager.NewPlayerR(0);
			p2.MG = 6;
			pr.HandleName = "Yume01";
			pr.Day = 5;
			pr.Motivation = 5;
			pr.RealityDramaFlg[0] = true;
			// change runs after the defaults, so a test can override Motivation or Essay; the
			// records are saved only afterwards.
			change(g, gr, pr);
			JsDataManager.SetGlobalInfo(g);
			JsDataManager.SetGlobalR(gr);
			JsDataManager.SaveScene(p);
			JsDataManager.SaveSceneSub(p2);
			JsDataManager.SaveSceneR(pr);
		}).Run("wait 1", "click Desk4", "wait 2");
	}

	[Fact]
	public void TheEssayGrowsToANewChapterAndCostsMotivation()
	{
		// Essay 14.9 sits just under 15, so one session completes chapter 1, costs 2 Motivation (5
		// to 3) and gives BaseConf 1. With Motivation 1 the session is refused.
		var play = Desk((g, gr, pr) => pr.Essay = 14.9f).Run("click Desk0", "click Desk0", "wait 3");
		Assert.Contains("第1章『夢と記憶』が完成！", play.Shown);
		play.Run("tap", "wait 0.5", "tap", "wait 1");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.True(pr2.Essay > 15);
		Assert.Equal(3, pr2.Motivation);
		Assert.Equal(1, pr2.BaseConf);

		play = Desk((g, gr, pr) => pr.Motivation = 1).Run("click Desk0", "click Desk0", "wait 1");
		Assert.Contains("やる気が全く湧いてこない...", play.Shown);
	}

	[Fact]
	public void MusicPlaysAnUnlockedTrackAndShowsItsTitle()
	{
		var play = Desk((g, gr, pr) => g.GotMusic[3] = true).Run("click PC", "wait 3", "click Desk5", "click Desk5", "click Desk9", "click Desk9", "wait 0.5");
		Assert.Contains("TableText: A Fairy In The Attic", play.Shown);
	}

	[Fact]
	public void ALetterIsWrittenAndSentOrStopsOutsideItsDays()
	{
		// Letter0 can be written on day 5: a first Write drafts it and a second sends it, setting
		// LetterWritten[0] and BaseHope 1. Letter1 stops with a refusal on that day and stays
		// unwritten.
		var play = Desk((g, gr, pr) => { }).Run("click Desk1", "click Desk1", "wait 2", "click Letter0", "click Write", "wait 15");
		Assert.Contains("...........書けた！", play.Shown);
		play.Run("click Write", "wait 1");
		Assert.Contains("届きますように...", play.Shown);
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.True(pr2.LetterWritten[0]);
		Assert.Equal(1, pr2.BaseHope);

		play = Desk((g, gr, pr) => { }).Run("click Desk1", "click Desk1", "wait 2", "click Letter1", "click Write", "wait 10");
		Assert.Contains("…今は、これ以上書けない。", play.Shown);
		Assert.False(JsDataManager.LoadPlayerR(0).LetterWritten[1]);
	}

	[Fact]
	public void CopyingASlotNeedsRMAndTakesEighty()
	{
		// With RM 100, picking Letter0 after Letter12 changes no RM and shows no overwrite prompt.
		// Letter6 copies slot 0 into slot 2 for 80 RM, leaving 20, with the handle and MG carried
		// over. Later essay work on slot 0 leaves slot 2's Essay at 0, so the copy is separate. RM
		// 70 is below 80 and is refused.
		var play = Desk((g, gr, pr) => g.RM = 100).Run("click Desk1", "click Desk1", "wait 2", "click Letter12", "click Write", "wait 2", "click Letter0", "click Write", "wait 1");
		Assert.Equal(100, JsDataManager.LoadGlobalInfo().RM);
		Assert.DoesNotContain("上書き", play.Seen);
		play.Run("click Letter6", "click Write", "wait 1");
		Assert.Equal(20, JsDataManager.LoadGlobalInfo().RM);
		Assert.Equal("Yume01", JsDataManager.LoadPlayerR(2).HandleName);
		Assert.Equal(6, JsDataManager.LoadPlayerSub(2).MG);
		play.Run("tap", "wait 1", "click Desk0", "click Desk0", "wait 3", "tap", "wait 0.5", "tap", "wait 1");
		Assert.True(JsDataManager.LoadPlayerR(0).Essay > 0);
		Assert.Equal(0, JsDataManager.LoadPlayerR(2).Essay);

		play = Desk((g, gr, pr) => g.RM = 70).Run("click Desk1", "click Desk1", "wait 2", "click Letter12", "wait 0.5");
		Assert.Contains("ＲＭが不足しています！", play.Shown);
	}

	[Fact]
	public void ASenryuFromKeptWordsBecomesTheMotto()
	{
		// All twelve kept words are available. After choosing Hanshi1 and editing Line1_0 the
		// phrase changes, and the saved Motto holds only word ids 1 to 12, with Motto[0] matching
		// the edited line.
		var play = Desk((g, gr, pr) => { for (int i = 1; i <= 12; i++) gr.KeepWord[i] = 1; })
			.Run("click Desk2", "click Desk2", "wait 2", "click SenryuWrite", "wait 12");
		Assert.Contains("どれにしようかな？", play.Shown);
		play.Run("click Hanshi1", "click Hanshi1", "wait 1");
		Assert.Contains("どの語句を直そう？", play.Shown);
		var line = UnityEngine.GameObject.Find("Line1_0").GetComponent<UnityEngine.UI.Text>();
		var before = line.text;
		play.Run("click Line1_0", "click SenryuWrite", "wait 6");
		Assert.NotEqual(before, line.text);
		play.Run("click SenryuWrite", "wait 2");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.Equal(AllKeep.Word[pr2.Motto[0]], line.text);
		Assert.All(pr2.Motto, w => Assert.InRange(w, 1, 12));
		Assert.Contains("SignDate1: 9/30", play.Shown);
		Assert.Contains("SignName1: Yume01", play.Shown);
	}

	[Fact]
	public void OneKeptWordMakesAPoorSenryu()
	{
		// A single kept word, 5, is enough to write with, but it yields the poor result text.
		var play = Desk((g, gr, pr) => gr.KeepWord[5] = 1).Run("click Desk2", "click Desk2", "wait 2", "click SenryuWrite", "wait 12");
		Assert.Contains("SenryuText: これはヒドイ", play.Shown);
	}

	[Fact]
	public void ASodaRaisesMotivationAndIsUsedUp()
	{
		// One of two sodas is drunk: Motivation goes 5 + 10 = 15, and ShopItem1[1] drops from 2 to
		// 1.
		var play = Desk((g, gr, pr) => pr.ShopItem1[1] = 2).Run("click Desk3", "click Desk3", "wait 0.5", "click Soda1", "click Soda1", "wait 2");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.Equal(15, pr2.Motivation);
		Assert.Equal(1, pr2.ShopItem1[1]);
	}

	[Fact]
	public void TheKauzouShopSellsForZPAndLeavesTheYenPurchaseUnpaid()
	{
		// Card0 of Category1 costs 20 ZP (100 to 80) and sets BaggageFlg[10], while Card0 of
		// Category3 is already owned through ShopItem3[0]. Category0's Card0 only prints a buy
		// request and leaves RM at 10. Once bought:1 is written to the JS2CS text, one frame adds
		// 120 RM.
		var play = Desk((g, gr, pr) => { pr.Money = 100; pr.ShopItem3[0] = true; g.RM = 10; })
			.Run("click PC", "wait 3", "click Desk8", "click Desk8", "wait 6");
		Assert.Contains("Handle: こんにちは！\nYume01さん", play.Shown);
		play.Run("click Category1", "click Card0", "click Card0", "wait 1");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.Equal(80, pr2.Money);
		Assert.True(pr2.BaggageFlg[10]);
		play.Run("click Category3", "click Card0");
		Assert.Contains("これは持ってたはず...", play.Shown);
		play.Run("click Category0", "click Card0", "click Card0", "wait 1");
		Assert.Contains("CS2JS message:buy:1", play.Output);
		Assert.Equal(10, JsDataManager.LoadGlobalInfo().RM);

		UnityEngine.GameObject.Find("JS2CS").GetComponent<UnityEngine.UI.Text>().text = "bought:1";
		play.Run("wait 0.1");
		Assert.Equal(130, JsDataManager.LoadGlobalInfo().RM);
	}

	[Fact]
	public void MessagesAreReadAndARepliedChainDeliversTheNext()
	{
		// Replying to mail 0 marks it read, sets its reply to 1 and sets MessageReceived[2] to 5,
		// delivering the next mail of the chain.
		var play = Desk((g, gr, pr) => pr.MessageReceived[0] = 4).Run("click PC", "wait 3", "click Desk10", "click Desk10", "wait 6");
		Assert.Contains("MailRead0: 未読", play.Shown);
		play.Run("click Mail0", "wait 1");
		Assert.Contains("Body: 最近どう？\nちゃんと寝てる？", play.Shown);
		play.Run("click Reply1", "click Reply1", "wait 1");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.True(pr2.MessageIsRead[0]);
		Assert.Equal(1, pr2.MessageIsReplyed[0]);
		Assert.Equal(5, pr2.MessageReceived[2]);
	}

	[Fact]
	public void TheInboxShowsItsFifthMailOnTheSecondPage()
	{
		// Five mails put four on the first page, so the second page shows only one row.
		var play = Desk((g, gr, pr) => { for (int i = 0; i < 5; i++) pr.MessageReceived[i] = 4; })
			.Run("click PC", "wait 3", "click Desk10", "click Desk10", "wait 6", "click MailPageNext", "wait 0.5");
		Assert.Contains("MailFrom0: ポエマー加藤", play.Shown);
		Assert.DoesNotContain("MailFrom1:", play.Shown);
	}
}
