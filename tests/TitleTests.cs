/*
 * Plays the Title scene with drags, clicks and typed text, then checks the saves and scene loads
 * that follow: a new game in a free slot, erasing all memory, and a slot refused because of its
 * layer. Two tests seed the save through the delegate handed to Play.
 */
using Xunit;

public class TitleTests
{
	[Fact]
	public void NewGameInAFreeSlotSavesTheHandleNameAndOpensTheFirstDrama()
	{
		var play = new Play("Title").Drag(-100, 0)
			.Run("click Slot1", "click Slot1", "wait 0.5", "type HNinput Yume 01!", "click New", "wait 3");
		var g = JsDataManager.LoadGlobalInfo();
		Assert.Equal(1, g.UsingSlot);
		Assert.Equal(8, JsDataManager.LoadPlayerSub(1).MG);
		Assert.Equal("Yume01", JsDataManager.LoadPlayerR(1).HandleName);
		Assert.Equal(0, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Contains("scene R_Event", play.Output);
		Assert.Equal(0, JsDataManager.LoadPlayerSub(1).DramaId);
	}

	[Fact]
	public void EraseKeepsRMAndGoesBackToNameEntry()
	{
		var play = new Play("Title", path =>
		{
			var g = JsDataManager.LoadGlobalInfo();
			g.RM = 640;
			JsDataManager.SetGlobalInfo(g);
			var p2 = JsDataManager.NewPlayerSub(0);
			p2.MG = 6;
			JsDataManager.SaveSceneSub(p2);
		}).Drag(0, 100);
		Assert.Contains("全記憶を消去しますか", play.Shown);
		play.Run("click Slot2", "click Slot2", "wait 5");
		var after = JsDataManager.LoadGlobalInfo();
		Assert.Equal(640, after.RM);
		Assert.Equal("n", after.FirstName);
		Assert.Equal(0, JsDataManager.LoadPlayerSub(0).MG);
		Assert.Contains("scene PreTitle", play.Output);
	}

	[Fact]
	public void ASlotAtLayerThreeIsLocked()
	{
		var play = new Play("Title", path =>
		{
			var p2 = JsDataManager.NewPlayerSub(0);
			p2.MG = 6;
			p2.Layer = 3;
			JsDataManager.SaveSceneSub(p2);
		}).Drag(100, 0).Run("click Slot0", "click Slot0", "wait 1");
		Assert.Contains("Ly3、11/4以降は現在未開放です。", play.Shown);
		Assert.DoesNotContain("Load NextScene", play.Output);
		Assert.Equal(6, JsDataManager.LoadPlayerSub(0).MG);
	}
}
