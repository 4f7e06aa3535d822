/*
 * Placed under the EffectLayer-tagged object: Run raises panel's fill and Img's alpha together
 * from 0 to 1, and Out loads the Reality scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
[System.Serializable]
public class WorkEffect : MonoBehaviour {
	public Image panel,Img;
	public virtual void Start(){transform.SetParent(UnityEngine.GameObject.FindWithTag("EffectLayer").transform,false);}
	public virtual System.Collections.IEnumerator Run(float outTime){
		float t=0;
		while(t<1){
			// Duration is re-rolled every frame as outTime plus up to 1/8 s.
			t+=Time.deltaTime/(outTime+UnityEngine.Random.value/8);
			panel.fillAmount=t;
			Color c = Img.color;
			c.a = t;
			Img.color = c;
			yield return null;
		}
	}
	public virtual void Out(float outTime){UnityEngine.SceneManagement.SceneManager.LoadScene("Reality");}
	public virtual void Main() {}
}
