/*
 * Battle tests put slot 0 in the Dream scene at MG 3 against a chosen enemy, then play rounds with
 * touch drags and waits. Shown holds the texts on screen now, Seen holds every text gathered after
 * each command, and Output holds the host's console lines. Saved results are read back through
 * JsDataManager, and live ones come from the Player-tagged PlayerCtrl.
 */
using System;
using Xunit;

public class BattleTests
{
	// A battle (MG 3) against the given enemy of layer 1; change adjusts the records before they are saved.
	static Play Battle(int enemy, Action<JsPlayer, JsPlayerSub> change = null)
	{
		return Play.Slot("Dream", (p, p2, pr) =>
		{
			p2.MG = 3; p2.Layer = 1; p2.EnemyId = enemy; p.DreamTime = 40; p.DP = 30; p.Confidence = 5;
			change?.Invoke(p, p2);
		}).Run("wait 3");
	}

	/// <summary>
	/// Drag(0, 100) becomes down at 320 200, move to 320 300, wait 0.3, up, and here it attacks.
	/// Drag(0, -100) tries to escape, and sideways drags, held 0.7 s, pick a skill side.
	/// </summary>
	static string[] Drag(int dx, int dy) { return new[] { "down Touch 320 200", "move " + (320 + dx) + " " + (200 + dy), dx == 0 ? "wait 0.3" : "wait 0.7", "up" }; }

	[Fact]
	public void AttackingUntilTheWinRewardsAndReturnsToTheField()
	{
		var play = Battle(0);
		Assert.Contains("EnemyName: うごめく影", play.Shown);
		Assert.Contains("うごめく影が現れた", play.Output);
		// Up to eight attack rounds of 4 s each, ending early once the console reports EnemyDied.
		for (int i = 0; i < 8 && !play.Output.Contains("EnemyDied"); i++) play.Run(Drag(0, 100)).Watch(4);
		// Seen is checked because the damage line may already be off screen.
		Assert.Matches("うごめく影に \\d+ のダメージを与えた！", play.Seen);
		play.Run("wait 6");
		Assert.Contains("SystemMessage!うごめく影を倒した！", play.Output);
		var p = JsDataManager.LoadPlayer(0);
		Assert.True(p.DP > 30);
		Assert.True(p.EXP > 0);
		Assert.Equal(1, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Contains("NewMG:1", play.Output);
	}

	[Fact]
	public void ASkillHealsAndPaysItsCostAndAnUnpaidOneIsNotOffered()
	{
		// Skill 0 sits on the right and skill 1 on the left. With DreamTime 3 the left one is not
		// offered, so no A:3 line appears and E_Turn stays 0, while the right heal takes DreamTime
		// from 3 to 1.
		var play = Battle(1, (p, p2) => { p.HP = 4; p.Skill[0] = 0; p.Skill[1] = 1; p.DreamTime = 3; }).Run(Drag(-100, 0)).Watch(2);
		var pl = UnityEngine.GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		Assert.DoesNotContain("A:3", play.Output);
		Assert.Equal(0, pl.P.E_Turn);
		play.Run(Drag(100, 0)).Watch(4);
		Assert.Contains("SystemMessage!ひかるはいやしを使った！", play.Output);
		Assert.Equal(1, pl.P.DreamTime);
		Assert.Contains("回復した！", play.Seen);
		Assert.Equal(1, pl.P.E_Turn);

		// a cost in percent (CostPara 10 + n) is that share of the parameter's value
		play = Battle(1, (p, p2) => { p.HP = 4; p.Skill[0] = 0; });
		pl = UnityEngine.GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		// CostPara 16 is 10 + 6, so Cost 50 takes half of parameter 6: 40 − 40 × 50 / 100 leaves
		// DreamTime at 20.
		pl.IL.SkillList[0].CostPara = 16;
		pl.IL.SkillList[0].Cost = 50;
		play.Run(Drag(100, 0)).Watch(4);
		Assert.Equal(20, pl.P.DreamTime);
	}

	[Fact]
	public void ASkillIsRefusedWhileItCools()
	{
		// The heal moves E_Turn from 1 to 2. A second right drag is then refused, so E_Turn stays
		// at 2 and the heal message appears once.
		var play = Battle(0, (p, p2) => { p.HP = 4; p.Skill[0] = 0; p.DreamTime = 10; p.E_HP = 60; p.E_Turn = 1; }).Run(Drag(100, 0)).Watch(8);
		var pl = UnityEngine.GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		Assert.Equal(2, pl.P.E_Turn);
		play.Run(Drag(100, 0)).Watch(2);
		Assert.Equal(2, pl.P.E_Turn);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.Output, "いやしを使った"));
	}

	[Fact]
	public void AFriendAttacksAndCheersUp()
	{
		var play = Battle(0, (p, p2) => { p.Friend = 1; p2.FriendLV[1] = 5; p.HP = 6; p.E_HP = 90; p.E_Turn = 1; });
		for (int i = 0; i < 12 && !(play.Seen.Contains("ミチカが飛びかかった！") && play.Seen.Contains("ミチカが励ましてくれた！")); i++) play.Run(Drag(0, 100)).Watch(7);
		Assert.Matches("Sentence0: ミチカが飛びかかった！\nSentence1: うごめく影に\\d+のダメージを与えた！", play.Seen);
		Assert.Matches("Sentence0: ミチカが励ましてくれた！\nSentence1: \\d+ 回復した！", play.Seen);
	}

	[Fact]
	public void EscapeIsBlockedOrSucceeds()
	{
		// E_Turn −10 blocks the escape and keeps MG at 3, while E_Turn 10 lets it succeed and MG
		// drops to 1.
		var play = Battle(0, (p, p2) => { p.E_Turn = -10; p.E_HP = 6; }).Run(Drag(0, -100)).Watch(4);
		Assert.Contains("しかし回り込まれてしまった！", play.Seen);
		Assert.Equal(3, JsDataManager.LoadPlayerSub(0).MG);

		play = Battle(0, (p, p2) => { p.E_Turn = 10; p.E_HP = 6; }).Run(Drag(0, -100)).Watch(6);
		Assert.Contains("SystemMessage!ひかるは逃げ出した！", play.Output);
		Assert.Equal(1, JsDataManager.LoadPlayerSub(0).MG);
	}

	[Fact]
	public void TheEnemysUniqueActionsChangeEmotionVoiceAndStrength()
	{
		var play = Battle(1).Run(Drag(0, 100)).Watch(6);
		Assert.Contains("怒りの影がひかるをにらんだ！", play.Seen);
		Assert.Equal(3, JsDataManager.LoadPlayer(0).EmotionDmg[0]);

		play = Battle(2).Run(Drag(0, 100)).Watch(7);
		Assert.Equal(0, UnityEngine.GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>().P.Voice);
		Assert.Contains("VoiceName: 夢見の噂", play.Seen);

		play = Battle(3).Run(Drag(0, 100)).Watch(7);
		Assert.Contains("SetEname", play.Output);
		Assert.Contains("膨らむ影が膨らんで襲いかかった！", play.Seen);
		Assert.Equal(1f, UnityEngine.GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>().P.E_Str);
	}

	[Fact]
	public void AFriendCoversTheBlow()
	{
		var play = Battle(0, (p, p2) => { p.Friend = 4; p.E_HP = 60; p.E_Turn = 1; });
		for (int i = 0; i < 4 && !play.Seen.Contains("攻撃を受け止めた"); i++) play.Run(Drag(0, 100)).Watch(6);
		Assert.Contains("アキがひかるの前に飛び出し\n攻撃を受け止めた！", play.Seen);
	}

	[Fact]
	public void LosingAllHPEndsTheDreamWithTheDefeat()
	{
		// HP 1 falls to one hit. DeadText is saved at once, and the Reality scene follows after 5
		// s.
		var play = Battle(0, (p, p2) => { p.HP = 1; p.E_HP = 60; p.E_Turn = 1; }).Run(Drag(0, 100)).Watch(7);
		Assert.Contains("力尽きた・・・", play.Seen);
		Assert.Equal("うごめく影に敗北した。", JsDataManager.LoadPlayerR(0).DeadText);
		play.Run("wait 5");
		Assert.Contains("scene Reality", play.Output);
	}
}
