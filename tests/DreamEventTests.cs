/*
 * Drama tests open the Dream scene with slot 0 at MG 2 on a given drama id, holding items 1 and 7.
 * Each drama advances by Watch in 0.2 s steps, by sideways swipes or by clicks. Choices, purchases
 * and skips are checked in the seen texts and the saved records.
 */
using System;
using Xunit;

public class DreamEventTests
{
	// A drama (MG 2) of layer 0 with the given id; change adjusts the records before they are saved.
	static Play Drama(int id, Action<JsPlayer, JsPlayerSub> change = null)
	{
		return Play.Slot("Dream", (p, p2, pr) =>
		{
			p2.MG = 2; p2.DramaId = id; p.DreamTime = 40; p.DP = 30; p.Confidence = 5;
			// There are eleven belonging slots with the first two filled, so a purchase lands at
			// index 2 and the first empty slot becomes 3.
			p.Belongings = new[] { 1, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
			change?.Invoke(p, p2);
		});
	}

	static readonly string[] Right = { "down Touch 320 200", "move 420 200", "wait 0.5", "up" };
	static readonly string[] Left = { "down Touch 320 200", "move 220 200", "wait 0.5", "up" };

	[Fact]
	public void ADramaShowsItsLinesAsksAndItsBranchChangesTheParameter()
	{
		var play = Drama(1).Watch(4);
		Assert.Contains("Sentence0: ひかるは扉の前に立っていた。", play.Seen);
		Assert.Contains("PanelText0: 開ける", play.Shown);
		Assert.False(UnityEngine.GameObject.FindWithTag("TextLayer").GetComponent<SentenceCtrl>().PN.active[1]);
		// The right swipe takes the open choice: Confidence goes 5 + 2 = 7, MG returns to 1 and
		// DramaEnd0[1] is set to 1.
		play.Run(Right).Watch(5);
		Assert.Contains("自信が 2 上がった！", play.Seen);
		var p = JsDataManager.LoadPlayer(0);
		var p2 = JsDataManager.LoadPlayerSub(0);
		Assert.Equal(7, p.Confidence);
		Assert.Equal(1, p2.MG);
		Assert.Equal(1, p2.DramaEnd0[1]);
		Assert.Contains("NewMG:1", play.Output);
	}

	[Fact]
	public void TheShopSellsForDPAndAGiftRaisesItsEXPToALevelUp()
	{
		var play = Drama(2).Watch(4);
		// The price is read from the offer so that DP can be checked as 30 minus it.
		var offer = System.Text.RegularExpressions.Regex.Match(play.Shown, "Sentence0: .*だよ！（(\\d+)夢Ｐ）");
		Assert.True(offer.Success);
		play.Run(Right).Watch(4);
		var p = JsDataManager.LoadPlayer(0);
		Assert.Equal(30 - int.Parse(offer.Groups[1].Value), p.DP);
		Assert.Equal(3, Array.FindIndex(p.Belongings, b => b == 0));

		// A gift worth 5 pushes ShopEXP from 18 to 23, which comes back as 3 once the hourglass
		// level-up happens.
		play = Drama(2, (p0, p2) => p2.ShopEXP = 18).Watch(4).Run(Left).Watch(3);
		Assert.Contains("UseLabel: あげる", play.Shown);
		play.Run("click Item1", "click Use").Watch(6);
		Assert.Contains("好感度が 5 上がった。", play.Seen);
		Assert.Contains("砂時計が輝いた！", play.Seen);
		Assert.Equal(3, JsDataManager.LoadPlayerSub(0).ShopEXP);
	}

	[Fact]
	public void TheSkillShopSellsASkillForSixtyDPOrIsLeft()
	{
		// The skill costs 60 DP (80 to 20) and adds item 3. Cancelling keeps 80 DP and returns MG
		// to 1.
		var play = Drama(3, (p, p2) => p.DP = 80).Watch(4);
		Assert.Contains("Pick0: いやしの心得", play.Shown);
		play.Run("click Pick0").Watch(4);
		var p1 = JsDataManager.LoadPlayer(0);
		Assert.Equal(20, p1.DP);
		Assert.Contains(3, p1.Belongings);

		play = Drama(3, (p, p2) => p.DP = 80).Watch(4).Run("click PickCancel").Watch(4);
		Assert.Equal(80, JsDataManager.LoadPlayer(0).DP);
		Assert.Equal(1, JsDataManager.LoadPlayerSub(0).MG);
	}

	[Fact]
	public void ARandomDramaRollsItsDiceAgainstTheLayerAndItsLevel()
	{
		// With Play's default seed of 1, Confidence 5 passes the dice roll and −20 fails it.
		var play = Drama(70, (p, p2) => p2.DramaName = "R0_Dice").Watch(5);
		Assert.Contains("…うまくいった。", play.Seen);
		play = Drama(70, (p, p2) => { p2.DramaName = "R0_Dice"; p.Confidence = -20; }).Watch(5);
		Assert.Contains("…うまくいかなかった。", play.Seen);
		Assert.Contains("Dice:", play.Output);
	}

	[Fact]
	public void HoldingTheTouchOnASkippableTimelineSkipsToItsEnd()
	{
		var play = Drama(4).Run("wait 1", "down SentenceTouch", "wait 0.8", "up", "down Heart").Watch(4);
		Assert.Contains("Recall1: SKIP", play.Seen);
		Assert.Contains("…気がつくと、夜が明けかけていた。", play.Seen);
		Assert.DoesNotContain("…道は続いている。", play.Seen);
	}

	[Fact]
	public void LeavingMidDramaResumesAtTheSavedState()
	{
		// the moon, shaken, settles back where it was placed
		var play = Drama(4).Watch(3);
		// The moon layer must settle at y 60 to three decimal places. By then EventTimeline 1 is
		// saved, and a new Play on the same save resumes past the first line.
		Assert.Equal(60, UnityEngine.GameObject.FindWithTag("GraphCt").GetComponent<GraphicCtrl>().Ly[0].anchoredPosition.y, 3);
		play.Watch(2);
		Assert.Equal(1, JsDataManager.LoadPlayer(0).EventTimeline);
		play = new Play("Dream", after: play).Watch(3);
		Assert.DoesNotContain("…道は続いている。", play.Seen);
		Assert.Contains("paraRect!", play.Output);
	}
}
