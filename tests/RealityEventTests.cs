/*
 * Drives the R_Event scene through scripted input and checks what it shows, what it writes back
 * into slot 0 and which scene it loads next: the first drama answered to the end, a second drama
 * that ends in reality, and a drama left midway and reopened.
 */
using Xunit;

public class RealityEventTests
{
	// A save right after a new game in slot 0: MG 8 and the given drama.
	static Play Event(int drama)
	{
		return Play.Slot("R_Event", (p, p2, pr) =>
		{
			p2.MG = 8;
			p2.DramaId = drama;
			// 16 comes back in the expected DreamTime of 24 + 16 once the first drama is answered.
			pr.BaseDT = 16;
			pr.BaseConf = 2.5f;
		});
	}

	[Fact]
	public void TheFirstDramaAsksAndItsAnswerSendsYouToSleep()
	{
		var play = Event(0).Run("wait 4");
		Assert.Contains("Line0_2: もう少し眠っていようか？", play.Shown);
		Assert.Contains("Line3_2: 眠る", play.Shown);
		Assert.Contains("Line4_2: 起きる", play.Shown);
		play.Run("down Block3", "wait 5");
		var p = JsDataManager.LoadPlayer(0);
		// Answering through Block3 takes MG from the 8 set by Event down to 4, and HP must end
		// refilled to MHP.
		Assert.Equal(4, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Equal(12, p.MHP);
		Assert.Equal(p.MHP, p.HP);
		Assert.Equal(24 + 16, p.DreamTime);
		Assert.Equal(2, p.Confidence);
		// EventTimeline 0 here contrasts with the 1 left behind when Block4 ends the same drama
		// early.
		Assert.Equal(0, p.EventTimeline);
		Assert.Contains("scene D_Guide", play.Output);
	}

	[Fact]
	public void ADramaEndingInRealitySavesTheEventDeath()
	{
		var play = Event(1).Run("wait 4", "down Block4", "wait 3");
		Assert.Equal(6, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Equal("EVENT", JsDataManager.LoadPlayerR(0).DeadText);
		Assert.Contains("scene Reality", play.Output);
	}

	[Fact]
	public void LeavingMidDramaResumesAtTheSavedState()
	{
		var play = Event(0).Run("wait 4", "down Block4", "wait 3");
		Assert.Equal(1, JsDataManager.LoadPlayer(0).EventTimeline);
		Assert.Contains("まぶたが重い。", play.Shown);

		// Passing after: play starts the scene again from the saves of the previous run, so the
		// resumed line must reappear while 同じ夢 must not.
		play = new Play("R_Event", after: play).Run("wait 4");
		Assert.Contains("まぶたが重い。", play.Shown);
		Assert.DoesNotContain("同じ夢", play.Shown);
	}
}
