/*
 * Exercises the _RESET tool scene and the R_Sky scene through Play. One test clicks the tool's
 * buttons in order, global reset, fresh player slots, then three typed rates whose tables are
 * matched as shown text; another empties the save to "{}" so a click fails, is logged, and the
 * next click still runs. The sky test drags far past both edges to check the camera stops at
 * limit[0] and limit[1], then holds still to leave for R_Room.
 */
using UnityEngine;
using Xunit;

public class ToolTests
{
	[Fact]
	public void TheResetScreenErasesWritesFreshSlotsAndCalculatesTheRates()
	{
		var play = new Play("_RESET").Run("click Glo");
		var g = JsDataManager.LoadGlobalInfo();
		Assert.Equal(15, g.RM);
		Assert.Equal("n", g.FirstName);
		play.Run("click Pla", "click Save");
		for (int i = 0; i < 4; i++) Assert.Equal(i, JsDataManager.LoadPlayerR(i).Id);
		play.Run("type Input0 1.5", "type Input1 2", "type Input2 3", "click PostBBS");
		// Each table has sixteen columns; Calc2 rises by one percent per column from 3%.
		Assert.Contains("Calc0: Rnd  0%  0%  4% 10% 20% 32% 48% 66% 88% 112% 140% 170% 204% 240% 280% 322%", play.Shown);
		Assert.Contains("Calc1: Enc 13%  7%  5%  7% 13% 23% 37% 55% 77% 103% 133% 167% 205% 247% 293% 343%", play.Shown);
		Assert.Contains("Calc2: Ico  3%  4%  5%  6%  7%  8%  9% 10% 11% 12% 13% 14% 15% 16% 17% 18%", play.Shown);
		play.Run("click Title");
		Assert.Contains("scene PreTitle", play.Output);
	}

	[Fact]
	public void AListenersErrorIsLoggedAndTheNextCommandStillRuns()
	{
		var play = new Play("_RESET", path => System.IO.File.WriteAllText(path, "{}")).Run("click Save", "click Glo");
		Assert.Contains("error: System.NullReferenceException", play.Output);
		// Glo still runs after the logged error from Save, so the global value reads 15 again.
		Assert.Equal(15, JsDataManager.LoadGlobalInfo().RM);
	}

	[Fact]
	public void TheSkyKeepsTheCameraInItsLimitsAndAHoldLeaves()
	{
		var play = new Play("R_Sky").Run("wait 1");
		var sky = GameObject.Find("R_SkyMG").GetComponent<R_SkyMG>();
		Assert.InRange(sky.Cam.localPosition.y, 100, 180);
		play.Run("down Sky", "wait 0.2", "move 5000 5000", "wait 0.2", "move 5000 5001", "wait 0.2");
		Assert.Equal(sky.limit[1].x, sky.Cam.localPosition.x, 3);
		Assert.Equal(sky.limit[1].y, sky.Cam.localPosition.y, 3);
		play.Run("move -5000 -5000", "wait 0.2", "move -5000 -5001", "up", "wait 0.2");
		Assert.Equal(sky.limit[0].x, sky.Cam.localPosition.x, 3);
		Assert.Equal(sky.limit[0].y, sky.Cam.localPosition.y, 3);
		Assert.DoesNotContain("scene R_Room", play.Output);
		// A press held 1.2 s with no move, unlike the drags above, is what loads R_Room.
		play.Run("down Sky", "wait 1.2", "up");
		Assert.Contains("scene R_Room", play.Output);
	}
}
