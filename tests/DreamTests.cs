/*
 * Dream tests place slot 0 in a scene at a chosen MG, layer and depth with 40 DreamTime and 30 DP.
 * They walk with short drags and hold longer ones for the guide's choices. Depth, drama and enemy
 * ids, unlocked music and the final scene are checked after each walk.
 */
using System;
using Xunit;

public class DreamTests
{
	// Slot 0 in the dream at the given MG, layer and depth; change adjusts the records before they are saved.
	static Play Dream(string scene, int mg, int layer, int depth, Action<JsPlayer, JsPlayerSub, JsPlayerR> change = null)
	{
		return Play.Slot(scene, (p, p2, pr) =>
		{
			p2.MG = mg; p2.Layer = layer; p.Depth = depth; p.DreamTime = 40; p.DP = 30;
			change?.Invoke(p, p2, pr);
		});
	}

	// A drag on the centre button: right, left, up or down, held past the arrow.
	static string[] Drag(int dx, int dy, float hold = 1.3f)
	{
		// Tests pass a hold of 0.3 for a single step on the field.
		return new[] { "down Touch 320 200", "move " + (320 + dx) + " " + (200 + dy), "wait " + hold, "up" };
	}

	[Fact]
	public void TheGuideLeadsThroughItsChoicesIntoTheDream()
	{
		var play = Dream("D_Guide", 4, 0, 0).Run("wait 12");
		Assert.Contains("「指を横に滑らせて選ぶの」", play.Shown);
		play.Run(Drag(100, 0)).Run("wait 3").Run(Drag(-100, 0)).Run("wait 12");
		Assert.Contains("「何か聞きたいことは？」", play.Shown);
		play.Run(Drag(-100, 0)).Run("wait 14");
		Assert.Contains("scene Dream", play.Output);
		Assert.True(JsDataManager.LoadGlobalInfo().GuideEnd);
		Assert.Contains("NewEvent:D0_0", play.Output);

		// Once GuideEnd is saved, restarting D_Guide on the same save at MG 4 goes straight to the
		// Dream scene.
		play = new Play("D_Guide", path =>
		{
			var p2 = JsDataManager.LoadPlayerSub(0);
			p2.MG = 4;
			JsDataManager.SaveSceneSub(p2);
		}, after: play).Run("wait 1");
		Assert.Contains("scene Dream", play.Output);
	}

	[Fact]
	public void WalkingAheadAndBackCostsDreamTimeAndMeetsAnIcon()
	{
		var play = Dream("Dream", 1, 0, 0).Run("wait 3");
		Assert.Contains("Value6: 40", play.Shown);
		// Two forward steps take Depth from 0 to 2 and Value6, which starts at the DreamTime of
		// 40, down to 38, one per step.
		play.Run(Drag(0, 100, 0.3f)).Run("wait 1.5").Run(Drag(0, 100, 0.3f)).Run("wait 1.5");
		Assert.Equal(2, JsDataManager.LoadPlayer(0).Depth);
		Assert.Contains("Value6: 38", play.Shown);
		Assert.True(JsDataManager.LoadGlobalInfo().GotMusic[1]);
		play.Run("click Icon0(Clone)", "wait 2");
		Assert.Contains("ミチカのぬいぐるみ を手に入れた。", play.Shown);
		play.Run(Drag(0, -100, 0.3f)).Run("wait 1.5");
		Assert.Equal(1, JsDataManager.LoadPlayer(0).Depth);
		Assert.Contains(2, JsDataManager.LoadPlayer(0).Belongings);
	}

	[Fact]
	public void TheDramaPointOpensTheEventAndTheEncounterRangeAnEnemy()
	{
		// Depth 9 on layer 0 is one step from the drama point, so drama 0 opens with
		// GetDramaEnd(0)[0] at 3.
		var play = Dream("Dream", 1, 0, 9).Run("wait 3").Run(Drag(0, 100, 0.3f)).Run("wait 2");
		Assert.Equal(0, JsDataManager.LoadPlayerSub(0).DramaId);
		Assert.Contains("NewEvent:D0_0", play.Output);
		Assert.Equal(3, JsDataManager.LoadPlayerSub(0).GetDramaEnd(0)[0]);

		// On layer 1, two steps from depth 3 meet an encounter: MG 2 with drama 97 and enemy 0,
		// then the battle and BGM 5.
		play = Dream("Dream", 1, 1, 3).Run("wait 3").Run(Drag(0, 100, 0.3f)).Run("wait 1.5").Run(Drag(0, 100, 0.3f)).Run("wait 0.5");
		var p2 = JsDataManager.LoadPlayerSub(0);
		Assert.Equal(2, p2.MG);
		Assert.Equal(97, p2.DramaId);
		Assert.Equal(0, p2.EnemyId);
		play.Watch(1);
		Assert.Contains("Sentence0: 黒いもやが現れた！", play.Seen);
		Assert.Contains("EnemyName: 黒いもや", play.Seen);
		play.Run("wait 3");
		Assert.Contains("SystemMessage!うごめく影が現れた", play.Output);
		Assert.Contains("GetBGM:5", play.Output);
		Assert.True(JsDataManager.LoadGlobalInfo().GotMusic[5]);
	}

	[Fact]
	public void WalkingDeepStartsTheMapsRandomDrama()
	{
		var play = Dream("Dream", 1, 1, 11).Run("wait 3").Run(Drag(0, 100, 0.3f)).Run("wait 1");
		Assert.Contains("NewEvent:R1_Dice", play.Output);
		var p2 = JsDataManager.LoadPlayerSub(0);
		Assert.Equal(70, p2.DramaId);
		Assert.Equal("R1_Dice", p2.DramaName);
	}

	[Fact]
	public void APillowCardIsAppliedOnceOnEntering()
	{
		// PillowCard 0 is applied on entry and then reset to −1, setting FieldScope to 2 and
		// CapaBelongings to 6.
		var play = Dream("Dream", 1, 0, 0, (p, p2, pr) => p2.PillowCard = 0).Run("wait 3");
		var sub = JsDataManager.LoadPlayerSub(0);
		Assert.Equal(-1, sub.PillowCard);
		Assert.Equal(2, sub.FieldScope);
		Assert.Equal(6, sub.CapaBelongings);
		Assert.Contains("LnData0: Lane:0", play.Shown);
	}

	[Fact]
	public void RunningOutOfDreamTimeEndsTheNightInReality()
	{
		// One step spends DreamTime 1, ending the night in Reality with the time-out DeadText.
		var play = Dream("Dream", 1, 1, 0, (p, p2, pr) => p.DreamTime = 1).Run("wait 3").Run(Drag(0, 100, 0.3f)).Run("wait 1");
		Assert.Contains("力尽きた・・・", play.Shown);
		Assert.Equal("時間が尽きた。", JsDataManager.LoadPlayerR(0).DeadText);
		play.Run("wait 5");
		Assert.Contains("scene Reality", play.Output);
		Assert.Contains("Text0: 時間が尽きた。", play.Shown);
		Assert.Contains("夢時間が伸びた！", play.Shown);
	}
}
