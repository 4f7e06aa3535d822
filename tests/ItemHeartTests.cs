/*
 * Item and heart tests open the field with a fixed bag and HP 5, open the menu with a tap on the
 * touch area, and then use, throw or sort items by clicks. Saved records and the live PlayerCtrl
 * are checked, along with the emotion effect objects found by tag.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemHeartTests
{
	// In the field (MG 1) with five belongings: candy (heal), branch (arm), plush (friend), heal skill, herb (emotion heal).
	static Play Field(Action<JsPlayer, JsPlayerSub> change = null, int mg = 1)
	{
		return Play.Slot("Dream", (p, p2, pr) =>
		{
			p2.MG = mg; p.DreamTime = 40; p.DP = 30; p.HP = 5;
			p.Belongings = new[] { 1, 5, 2, 3, 8, 0, 0, 0, 0, 0, 0 };
			change?.Invoke(p, p2);
		}).Run("wait 3");
	}

	static readonly string[] OpenMenu = { "down Touch 320 200", "up", "wait 1.5" };

	[Fact]
	public void UsingAHealRaisesHPAndUsesTheItemUp()
	{
		// The candy heals 5, taking HP from 5 to 10, and its slot empties.
		var play = Field().Run(OpenMenu).Run("click Item0");
		Assert.Contains("Caption0: HP回復: 5", play.Shown);
		play.Run("click Use", "wait 5");
		Assert.Contains("5 回復した！", play.Shown);
		var p = JsDataManager.LoadPlayer(0);
		Assert.Equal(10, p.HP);
		Assert.Equal(0, p.Belongings[0]);
	}

	[Fact]
	public void AnArmIsEquippedAndItsBonusShows()
	{
		var play = Field().Run(OpenMenu).Run("click Item1", "click Use", "wait 5");
		Assert.Contains("は木の枝を装備した。", play.Shown);
		Assert.Contains("Value0: 3", play.Shown);
		Assert.Equal(0, JsDataManager.LoadPlayer(0).Arm[0]);
	}

	[Fact]
	public void APlushMakesTheFriendJoin()
	{
		var play = Field().Run(OpenMenu).Run("click Item2", "click Use", "wait 5");
		Assert.Contains("FriendName: ミチカ", play.Shown);
		Assert.Equal(1, JsDataManager.LoadPlayer(0).Friend);
	}

	[Fact]
	public void ASkillItemAsksWhichSideAndSetsIt()
	{
		var play = Field().Run(OpenMenu).Run("click Item3", "click Use", "wait 2");
		Assert.Contains("左右どっちにセットしよう・・", play.Shown);
		play.Run("down Touch 320 200", "move 420 200", "wait 1", "up", "wait 3");
		Assert.Equal(0, JsDataManager.LoadPlayer(0).Skill[0]);
		Assert.DoesNotContain(3, JsDataManager.LoadPlayer(0).Belongings);
	}

	[Fact]
	public void ThrowingRemovesAnItemAndSortingPacksThem()
	{
		// Throwing index 1 leaves a 0 gap, { 1, 0, 2, 3, 8 }, and sorting then packs the rest
		// forward to { 1, 2, 3, 8, 0 }.
		var play = Field().Run(OpenMenu).Run("click Item1", "click Throw", "wait 3");
		Assert.Contains("木の枝 を捨てた。", play.Shown);
		Assert.Equal(new[] { 1, 0, 2, 3, 8 }, JsDataManager.LoadPlayer(0).Belongings[..5]);
		play.Run(OpenMenu).Run("click Sort", "click Cancel", "wait 3");
		Assert.Equal(new[] { 1, 2, 3, 8, 0 }, JsDataManager.LoadPlayer(0).Belongings[..5]);
	}

	[Fact]
	public void ASkillWhoseCostCannotBePaidIsGreyedAndUnusable()
	{
		// With DreamTime 2 the heal skill is greyed and Use is disabled. In BattleTests the same
		// skill paid 2 from a DreamTime of 3.
		var play = Field((p, p2) => { p.Skill[0] = 0; p.DreamTime = 2; }).Run(OpenMenu).Run("click Skill0");
		var skill = GameObject.Find("Skill0").GetComponent<UnityEngine.UI.Text>();
		Assert.Equal(new Color(0.9f, 0.7f, 0.7f, 1f), skill.color);
		Assert.False(GameObject.Find("Use").GetComponent<UnityEngine.UI.Button>().interactable);
	}

	[Fact]
	public void TheHeartRecallsKeptWordsAndTheEmotionRisesAndFalls()
	{
		// Every EmotionDmg starts at 4, and recalling with the heart stores word ids 3 and 5. The
		// emotion that ends above 4 picks its tag by index from EMa, EMs, EMe and EMf. The herb,
		// item 4, then resets Emotion to 0.
		var play = Field((p, p2) => { p2.DramaId = 0; p.EmotionDmg = new[] { 4, 4, 4, 4 }; }, mg: 2).Run("wait 3", "down Heart", "wait 1");
		Assert.Contains("Recall0: 約束", play.Shown);
		Assert.Contains("Recall1: 鍵", play.Shown);
		Assert.Equal(new[] { 3, 5 }, JsDataManager.LoadPlayerSub(0).KeepWordTemp[..2]);
		play.Run("wait 2");
		var pl = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		Assert.NotEqual(0, pl.P.Emotion);
		Assert.Contains("EmotionName: " + AllStatus.Emotion[pl.P.Emotion], play.Shown);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag(new[] { "EMa", "EMs", "EMe", "EMf" }[Array.FindIndex(pl.P.EmotionDmg, d => d > 4)]));

		play.Run(OpenMenu).Run("click Item4", "click Use", "wait 5");
		Assert.Equal(0, pl.P.Emotion);
		Assert.Contains("は我に返った。", play.Shown);
	}

	[Fact]
	public void AnEmotionPastItsCapacityGrowsBigWhateverItsEffectsCount()
	{
		var play = Field((p, p2) => p.EmotionDmg = new[] { 2, 0, 0, 0 });
		var small = GameObject.FindGameObjectsWithTag("EMa");
		Assert.Equal(2, small.Length);
		// Damage of 3 on emotion 0, past its capacity, adds a new EMa object. That object is
		// polled for up to 2 s and must have a scale of 5.
		GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>().EmoDamage(0, 3, false);
		GameObject[] grown = { };
		for (int i = 0; i < 20 && grown.Length == 0; i++)
		{
			play.Run("wait 0.1");
			grown = GameObject.FindGameObjectsWithTag("EMa").Except(small).ToArray();
		}
		Assert.Equal(5, grown[0].transform.localScale.x);
	}

	[Fact]
	public void TheFieldStartsWithAParameterLoweredBelowZero()
	{
		// A Flexibility of −1 still lets the field start at MG 1 with DreamTime 40.
		var play = Field((p, p2) => p.Flexibility = -1);
		Assert.Contains("NewMG:1", play.Output);
		Assert.Contains("Value6: 40", play.Shown);
	}
}
