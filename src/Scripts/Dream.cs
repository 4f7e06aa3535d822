/*
 * Run prepares a night for layer ly. It loads the current slot's records, resets the dream stats
 * from the layer's constants plus the reality base values, and saves them. It then fades the panel
 * when one is set, and loads D_Guide when MG is 4 and Dream otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

// 眠りにつく（夜の準備をして精神界へ）
[System.Serializable]
public class Dream : MonoBehaviour {
	public Image panel;
	public float outTime;

	public virtual IEnumerator Run(int ly) {
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
		JsPlayer P = JsDataManager.LoadPlayer(G.UsingSlot);
		JsPlayerSub P2 = JsDataManager.LoadPlayerSub(G.UsingSlot);
		JsPlayerR PR = JsDataManager.LoadPlayerR(G.UsingSlot);

		//層の定数＋基礎値
		P.MHP = AllLayerParameter.MHP[ly] + PR.BaseMHP;
		// HP starts full.
		P.HP = P.MHP;
		P.DreamTime = AllLayerParameter.DT[ly] + PR.BaseDT;
		P.Confidence = (int)PR.BaseConf;
		P.Hope = (int)PR.BaseHope;
		P.Courage = (int)PR.BaseCour;
		P.Talk = (int)PR.BaseTalk;
		for (int i = 0; i < 4; i++) {
			P.CapaEmotion[i] = AllLayerParameter.CapaEmotion[ly] + PR.BaseUpEmotion[i];
			P.EmotionDmg[i] = 0;
		}
		P.Emotion = 0;
		P.Depth = 0;
		P2.CapaBelongings = AllLayerParameter.CapaBelongings[ly];
		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneSub(P2);

		// The fade finishes before the scene changes.
		if (panel) yield return StartCoroutine(FIO.Img(panel, true, outTime));
		if (P2.MG == 4) SceneManager.LoadScene("D_Guide");
		else SceneManager.LoadScene("Dream");
	}

	public virtual void Main() {}
}
