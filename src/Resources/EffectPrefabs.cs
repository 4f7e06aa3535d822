/*
 * Builds full-screen fade panels: each is a single Image driven by one component, starting fully
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;

// Effect/…：全面パネルのフェード
public static class EffectPrefabs
{
	// Effect/Dream：眠りにつく
	public static GameObject Dream(string path)
	{
		GameObject go = new GameObject("Dream", typeof(RectTransform));
		Dream js = go.AddComponent<Dream>();
		js.panel = go.AddComponent<Image>();
		js.panel.color = new Color(0, 0, 0, 0);
		js.outTime = 2;
		return go;
	}

	// Effect/BlackOut, Effect/WhiteOut, UI/WhiteOut
	public static GameObject WhiteOut(string path)
	{
		GameObject go = SceneParts.Root(path, true);
		WhiteOut wo = go.AddComponent<WhiteOut>();
		wo.panel = go.AddComponent<Image>();
		// A path ending in BlackOut gives transparent black; WhiteOut and UI/WhiteOut give
		// transparent white.
		wo.panel.color = path.EndsWith("BlackOut") ? new Color(0, 0, 0, 0) : new Color(1, 1, 1, 0);
		return go;
	}
}
