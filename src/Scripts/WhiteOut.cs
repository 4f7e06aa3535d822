/*
 * Moves itself under the EffectLayer-tagged object if one exists. Run drives panel through FIO.Img
 * over outTime; after a level loads it waits wait seconds, runs FIO.Img the other way over inTime,
 * then destroys itself.
 */
using UnityEngine.UI;
using System.Collections;
[System.Serializable]
public class WhiteOut : UnityEngine.MonoBehaviour {
	public float wait;
	public float inTime;
	public Image panel;
	public virtual void Start () {
		UnityEngine.GameObject t=UnityEngine.GameObject.FindWithTag("EffectLayer");
		if(t)transform.SetParent(t.transform,false);
	}
	public virtual void Run(float outTime){StartCoroutine(FIO.Img(panel,true,outTime));}
	public virtual IEnumerator OnLevelWasLoaded(int index){
		yield return new UnityEngine.WaitForSeconds(wait);
		yield return StartCoroutine(FIO.Img(panel,false,inTime));
		UnityEngine.Object.Destroy(gameObject);
	}
	public virtual void Main() {}
}
