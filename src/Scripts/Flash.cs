/*
 * Fades the panel in. Unless wait is -1, it then holds the panel, fades it out through In and
 * destroys the flash object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// 画面フラッシュ（wait=-1なら出たまま）
[System.Serializable]
public class Flash : MonoBehaviour {
	public float outTime;
	public float wait;
	public float inTime;
	public Image panel;

	public virtual IEnumerator Out() {
		yield return StartCoroutine(FIO.Img(panel, true, outTime));
		if (wait == -1) yield break;
		yield return new WaitForSeconds(wait);
		yield return StartCoroutine(In(inTime));
	}

	public virtual IEnumerator In(float sec) {
		yield return StartCoroutine(FIO.Img(panel, false, sec));
		Destroy(gameObject);
	}

	public virtual void Main() {}
}
