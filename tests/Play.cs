using System;
using System.IO;
using UnityEngine;

// Starts the host on a copy of a save and runs host commands, keeping what was printed.
public class Play
{
	public readonly string SavePath;
	readonly StringWriter output = new StringWriter();

	// A new copy of the sample save, or the save of an earlier play to start again from.
	public Play(string scene, Action<string> prepare = null, int seed = 1, Play after = null)
	{
		// A play made after another reuses that play's save, so the records it left carry over.
		SavePath = after?.SavePath ?? Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid() + ".json");
		// Only a fresh play copies the sample, and a reused save is never overwritten.
		if (after == null) File.Copy(Path.Combine(AppContext.BaseDirectory, "save.sample.json"), SavePath);
		// This is set before prepare and Program.Start, so both work on this play's save.
		PlayerPrefs.FilePath = SavePath;
		prepare?.Invoke(SavePath);
		// This is redirected before the start, so what the start prints is kept in Output. Each
		// Play has its own writer.
		Console.SetOut(output);
		Program.Start(scene, SavePath, seed);
	}

	// Fresh records in slot 0 (the sample save's slot in use), adjusted by change before they are saved.
	public static Play Slot(string scene, Action<JsPlayer, JsPlayerSub, JsPlayerR> change)
	{
		return new Play(scene, path =>
		{
			var p = JsDataManager.NewPlayer(0);
			var p2 = JsDataManager.NewPlayerSub(0);
			var pr = JsDataManager.NewPlayerR(0);
			change(p, p2, pr);
			JsDataManager.SaveScene(p);
			JsDataManager.SaveSceneSub(p2);
			JsDataManager.SaveSceneR(pr);
		});
	}

	public Play Run(params string[] commands)
	{
		// Shown is recorded after every command, so Seen keeps texts that have since left the
		// screen.
		foreach (var c in commands) { Program.Run(c); seen.AppendLine(Shown); }
		return this;
	}

	// Runs frames for that many seconds, keeping every text shown on the way.
	public Play Watch(float seconds)
	{
		// Steps of 0.2 s, so Watch(4) runs about 20 waits.
		for (float t = 0; t < seconds; t += 0.2f) Run("wait 0.2");
		return this;
	}

	readonly System.Text.StringBuilder seen = new System.Text.StringBuilder();
	public string Seen { get { return seen.ToString(); } }
	public string Output { get { return output.ToString(); } }
	/// <summary>
	/// Only what is on screen now. For the history, use Seen.
	/// </summary>
	public string Shown { get { return string.Join("\n", Program.Show()); } }

	// The title's drag on the touch area: down at the centre, move, hold past the arrow, up.
	public Play Drag(float dx, float dy)
	{
		// It waits 2 s before the touch and 1 s after the release.
		return Run("wait 2", "down Touch 320 200", "move " + (320 + dx) + " " + (200 + dy), "wait 1.2", "up", "wait 1");
	}
}
