/*
 * Builds two scenes. The reset scene gives _RESET four-entry player arrays with no records in
 * them, three input fields whose text components it also keeps, result texts, and buttons wired to
 * its Glo, Pla, Save, PostBBS and Title methods. The sky scene makes its own camera tagged
 * MainCamera and parents a light to it. It then gives R_SkyMG a sky renderer, two sky materials
 * and a two-key gradient.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// デバッグ用のリセット画面（_RESET）
public static class _RESETScene
{
	public static void Build()
	{
		MainCamera();
		Transform canvas = Obj("Canvas", null).transform;
		_RESET js = new GameObject("_RESET").AddComponent<_RESET>();
		js.P = new JsPlayer[4];
		js.P2 = new JsPlayerSub[4];
		js.PR = new JsPlayerR[4];
		js.input = new Text[3];
		js.calc = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			InputField field = Obj("Input" + i, canvas).AddComponent<InputField>();
			field.textComponent = js.input[i] = Text("InputText" + i, field.transform);
			js.calc[i] = Text("Calc" + i, canvas);
		}
		js.armInput = Text("ArmInput", canvas);
		js.skillInput = Text("SkillInput", canvas);
		js.FriendInput = Text("FriendInput", canvas);
		Button("Glo", canvas, js.Glo);
		Button("Pla", canvas, js.Pla);
		Button("Save", canvas, js.Save);
		Button("PostBBS", canvas, js.PostBBS);
		Button("Title", canvas, js.Title);
	}
}

// 空の眺め（R_Sky）
public static class R_SkyScene
{
	public static void Build()
	{
		Sound();
		GameObject cam = new GameObject("SkyCamera");
		cam.AddComponent<Camera>();
		cam.tag = "MainCamera";
		R_SkyMG mg = new GameObject("R_SkyMG").AddComponent<R_SkyMG>();
		mg.Cam = cam.transform;
		mg.L = new GameObject("Light").AddComponent<Light>();
		// Passing false keeps the light's zero local position, so it sits at the camera.
		mg.L.transform.SetParent(cam.transform, false);
		mg.Sky = new GameObject("Sky").AddComponent<MeshRenderer>();
		mg.skyMat = new Material[] { Resources.Load<Material>("Sky/Day"), Resources.Load<Material>("Sky/Dusk") };
		mg.skyGradation.colorKeys = new GradientColorKey[] {
			new GradientColorKey(new Color(1, 0.6f, 0.3f, 1), 0), new GradientColorKey(new Color(0.2f, 0.2f, 0.5f, 1), 1) };
	}
}
