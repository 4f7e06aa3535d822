/*
 * Coroutine that puts a sprite on one layered UI image, scales it, and sets or fades its colour.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class R_GraphicCtrl : MonoBehaviour{
	
	/// <summary>
	/// Ly and LyR are parallel: index l must be valid in both.
	/// </summary>
	public Image[]   Ly;
	public RectTransform[] LyR;

	public virtual IEnumerator Set(int l, Sprite img, Color col, float sec, bool In, float sc){
		Ly[l].sprite = img;
		if(l!=0) Ly[l].SetNativeSize();
		LyR[l].localScale = new Vector2(sc,sc);
		if(sec != 0){
			float t  = 0;
			float tt = 0;
			float ta = col.a;
			float oa = Ly[l].color.a;
			Ly[l].color = new Color(col.r,col.g,col.b,oa);
			while(t<1){
				t+=Time.deltaTime/sec;
				tt=t;
				// With In false, alpha runs from col.a back to the starting alpha.
				if(!In)tt = 1-tt;
				Color c = Ly[l].color;
				c.a = Mathf.Lerp (oa,ta,tt);
				Ly[l].color = c;
				Debug.Log("a:"+Ly[l].color.a);
				yield return null;
			}
		}else Ly[l].color = col;
	}
}
