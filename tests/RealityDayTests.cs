/*
 * Reality tests place slot 0, named Yume01, in the Reality, room or cooking scene at a given MG
 * and layer, then step through texts with taps and clicks. Each test checks the shown lines, the
 * records saved at the end of the day and the next scene printed to the console.
 */
using System;
using Xunit;

public class RealityDayTests
{
	// Slot 0 in use, at the given MG and layer; change then adjusts the records before they are saved.
	static Play Day(string scene, int mg, int layer, Action<JsPlayer, JsPlayerSub, JsPlayerR> change)
	{
		return Play.Slot(scene, (p, p2, pr) =>
		{
			p2.MG = mg;
			p2.Layer = layer;
			pr.HandleName = "Yume01";
			change(p, p2, pr);
		});
	}

	[Fact]
	public void WakingAfterWorkDatesTheDayAndGoesToTheRoom()
	{
		var play = Day("Reality", 6, 1, (p, p2, pr) =>
		{
			// This starts on day 4 with all three work flags and a DeadText set. Waking shows the
			// earnings and stock lines, then moves to day 5, clears WorkFlg and goes to R_Room.
			pr.Day = 4; pr.TL_Day = 4; pr.Money = 100; pr.Motivation = 3;
			pr.DeadText = "真夜中まで働いて 50 のＺＰを稼いだ。";
			pr.WorkFlg = new[] { true, true, true }; p.SceneSub[0] = 1;
		}).Run("wait 2");
		Assert.Contains("Text0: 真夜中まで働いて 50 のＺＰを稼いだ。", play.Shown);
		Assert.Contains("Text1: 黒猫の瓶が売り切れた。", play.Shown);
		Assert.Contains("Text2: 呪いの人形が売り切れた。", play.Shown);
		Assert.Contains("Text3: 交渉が少し上手くなった。", play.Shown);
		Assert.Matches("Text4: .+", play.Shown);
		Assert.Contains("Text5: 世界は呪いで満ちている。", play.Shown);
		play.Run("tap", "wait 2");
		Assert.Contains("Date1: 9/30  @Yume01", play.Shown);
		play.Run("tap", "wait 0.5");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.Equal(5, pr2.Day);
		Assert.Equal(5, pr2.TL_Day);
		Assert.Equal(new[] { false, false, false }, pr2.WorkFlg);
		Assert.Equal(6, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Contains("scene R_Room", play.Output);
	}

	[Fact]
	public void WakingOnADramaDayOpensTheRealityEvent()
	{
		// On day 1 with RealityDramaFlg[0] set, waking leads to drama 1 at MG 8 in R_Event instead
		// of the room.
		var play = Day("Reality", 6, 1, (p, p2, pr) => { pr.Day = 1; pr.DeadText = "x"; pr.RealityDramaFlg[0] = true; })
			.Run("wait 2", "tap", "wait 2", "tap", "wait 0.5");
		Assert.Equal(8, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Equal(1, JsDataManager.LoadPlayerSub(0).DramaId);
		Assert.Contains("scene R_Event", play.Output);
	}

	[Fact]
	public void WakingFromTheFirstLayerShowsTheClearTextAndRaisesTheLayer()
	{
		// Waking from layer 0 moves the temporary kept word 5 into the global KeepWord and raises
		// Layer to 1.
		var play = Day("Reality", 1, 0, (p, p2, pr) => { p2.KeepWordTemp[0] = 5; }).Run("wait 2");
		Assert.Contains("Text4: そんなの夢物語じゃないの...？", play.Shown);
		play.Run("tap", "wait 2", "tap", "wait 0.5");
		Assert.Equal(1, JsDataManager.LoadPlayerSub(0).Layer);
		Assert.Equal(1, JsDataManager.LoadGlobalR().KeepWord[5]);
	}

	[Fact]
	public void ADeliveryArrivesLineByLineAndLandsInTheRecords()
	{
		var play = Day("R_Room", 6, 1, (p, p2, pr) =>
		{
			p.SceneSub[3] = -1; pr.Motivation = 5; pr.TL_Day = 3; pr.RealityDramaFlg[0] = true;
			pr.BaggageFlg[14] = true;	// カテゴリ1（サイダー）の4番：ラムネ×５
		}).Run("wait 1.5");
		Assert.Contains("RoomText: ピンポーン！", play.Shown);
		play.Run("tap", "wait 0.5");
		Assert.Contains("RoomText: 宅配便だ！", play.Shown);
		play.Run("tap", "wait 0.5");
		Assert.Contains("RoomText: Kauzou.Ichibaからラムネ×５が届いた！", play.Shown);
		play.Run("tap", "wait 0.5", "tap", "wait 0.5");
		Assert.Contains("RoomText: 麻からメロンソーダが届いた！", play.Shown);
		var pr2 = JsDataManager.LoadPlayerR(0);
		// The ordered five and the gift of one fill ShopItem1 with 5 and 1, and the delivered
		// order's flag is cleared.
		Assert.Equal(new[] { 5, 1, 0, 0 }, pr2.ShopItem1);
		Assert.False(pr2.BaggageFlg[14]);
		play.Run("tap", "wait 1", "click Item3", "wait 0.2");
		Assert.Contains("scene R_Cook", play.Output);
	}

	[Fact]
	public void AToyStaysOwnedAfterASecondVisitToTheRoom()
	{
		// A second Play on the same save reloads the room, and the toy flag must survive it.
		var play = Day("R_Room", 6, 1, (p, p2, pr) => { p.SceneSub[3] = 0; pr.Motivation = 5; pr.ShopItem3_Nui[0] = true; }).Run("wait 1");
		new Play("R_Room", after: play).Run("wait 1");
		Assert.True(JsDataManager.LoadPlayerR(0).ShopItem3_Nui[0]);
	}

	[Fact]
	public void WithNoMotivationTheRoomSendsYouToBed()
	{
		// On day 0 with Motivation 0, Item0 leads to bed rather than to work.
		var play = Day("R_Room", 6, 1, (p, p2, pr) => { pr.Day = 0; pr.Motivation = 0; }).Run("wait 1.5");
		Assert.Contains("RoomText: 今日から新しい生活だ。", play.Shown);
		play.Run("click Item0", "tap", "wait 0.2");
		Assert.DoesNotContain("scene R_Work", play.Output);
		Assert.Contains("scene R_Bed", play.Output);
	}

	[Fact]
	public void WorkSellsTheChosenGoodsAndEndsTheDay()
	{
		// Two goods are sold: Motivation drops from 8 to 5, and DeadText records the earnings
		// above the starting 10 ZP. WorkFlg[0] is set exactly when ShopItem3[0] has been cleared.
		var play = Day("R_Room", 6, 1, (p, p2, pr) =>
		{
			p.SceneSub[3] = 0; pr.Motivation = 8; pr.Money = 10;
			pr.ShopItem3[0] = true; pr.ShopItem3[1] = true;
		}).Run("wait 1", "click Item0", "wait 1", "click Work");
		Assert.Contains("WorkLabel: 売り物を選んで！", play.Shown);
		Assert.Contains("Goods0: 呪いの人形", play.Shown);
		play.Run("click Goods0", "click Goods1", "click Work", "wait 4");
		var pr2 = JsDataManager.LoadPlayerR(0);
		Assert.True(pr2.Money > 10);
		Assert.Equal(5, pr2.Motivation);
		Assert.Equal("真夜中まで働いて " + (pr2.Money - 10) + " のＺＰを稼いだ。", pr2.DeadText);
		Assert.Equal(pr2.WorkFlg[0], !pr2.ShopItem3[0]);
		Assert.Equal(new[] { 0, 1 }, JsDataManager.LoadPlayer(0).SceneSub[..2]);
		Assert.Contains("scene Reality", play.Output);
	}

	[Fact]
	public void CookingTurnsFoodAndSeasoningIntoADish()
	{
		var play = Day("R_Cook", 6, 1, (p, p2, pr) =>
		{
			pr.Motivation = 5; pr.Food[0] = 1; pr.ShopItem4[0] = true;
		}).Run("wait 1", "click Cook");
		// Cooking with nothing picked only prompts for food.
		Assert.Contains("CookText: まず食材を選ばないと。", play.Shown);
		Assert.Contains("Food0: もやし", play.Shown);
		play.Run("click Food0", "click Seasoning0", "click Cook", "wait 3");
		Assert.Matches("CookText: 『.*』(ができた！|が完成した！|を作ってしまった...)", play.Shown);
		// Moyashi with salt: a finished dish adds ((2 + r) / 2 + 1) * 1.5 (3 to 3.75), a burnt one -1, once
		Assert.Equal(play.Shown.Contains("が完成した！") ? 8 : 4, JsDataManager.LoadPlayerR(0).Motivation);
		play.Run("tap", "wait 0.5");
		Assert.Matches("CookText: (微妙...|おいしい！|最高においしい！！)", play.Shown);
		play.Run("wait 1");
		Assert.Matches("CookText: (微妙...|おいしい！|最高においしい！！)", play.Shown);
		var pr2 = JsDataManager.LoadPlayerR(0);
		// Food[0] is used up, and SceneSub[1] becomes 1.
		Assert.Equal(0, pr2.Food[0]);
		Assert.Equal(1, JsDataManager.LoadPlayer(0).SceneSub[1]);
	}
}
