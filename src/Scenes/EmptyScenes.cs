// 名前入力（PreTitle）と寝床（R_Bed）：このコードにはスクリプトがない空のシーン
public static class PreTitleScene
{
	/// <summary>
	/// Adds no objects; R_BedScene.Build below is empty in the same way.
	/// </summary>
	public static void Build() { }
}

public static class R_BedScene
{
	public static void Build() { }
}
