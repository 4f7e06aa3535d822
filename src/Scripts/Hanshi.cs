/*
 * Animates a UI card: growing it to 1.1 or back to 1, shrinking it away, typing three text lines,
 * and signing a date and name. The shared trans field tracks the running scale animation; a new
 * Chosen or Erase call sets it to 1 and waits two frames so the old loop ends first. DrawSenRyu
 * orders lines by polling lineEnd, which DrawLine sets when finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class Hanshi : MonoBehaviour {
	public Text[] tex;
	public Text[] sign;
	public Image stamp;
	public int[] Id;
	public float trans;
	public bool lineEnd;

	public virtual IEnumerator Chosen(bool on){
		if(trans!=0){
			trans=1;
			yield return null;
			yield return null;
		}
		RectTransform rect= GetComponent<RectTransform>();

		trans=0;
		float os=rect.localScale.x;
		float ts=1;
		
		if(on) ts=1.1f;
		while(trans<1){
			// Progress reaches 1 after about 0.4 seconds, lerping from the current scale os to ts.
			trans+= Time.deltaTime/0.4f;
			rect.localScale= Vector3.Lerp(new Vector3(os,os,1),new Vector3(ts,ts,1),trans);
			yield return null;
		}
	}
	public virtual IEnumerator Erase(){
		if(trans!=0){
			trans=1;
			yield return null;
			yield return null;
		}
		
		RectTransform rect= GetComponent<RectTransform>();
		trans=0;
		float os=rect.localScale.x;
		
		while(trans<1){
			trans+= Time.deltaTime/0.3f;
			// Scale falls linearly from os to 0 in about 0.3 seconds; Max keeps it from going
			// negative.
			float sc=Mathf.Max(os-trans*os,0);
			rect.localScale= new Vector3(sc,sc,1);
			yield return null;
		}
	}

	public virtual IEnumerator DrawSenRyu(string[] str,bool[] rest){
		for(var line=0;line<3;line++){
			// A true entry in rest skips that line; str and rest need at least three entries.
			if(!rest[line]){
				StartCoroutine_Auto(DrawLine(str[line],line));
				while(!lineEnd)yield return null;
				yield return new WaitForSeconds(Random.value);
			}
		}
	}
		
	public virtual IEnumerator DrawLine(string str,int li){
		lineEnd=false;
		int c=0;
		tex[li].text=string.Empty;
		int a=1;
		Color b= tex[li].color;
		b.a= a;
		tex[li].color= b;
		
		while(c<str.Length) {
			c= Mathf.Min(c+1,str.Length);
			tex[li].text= str.Substring(0, c);
			yield return new WaitForSeconds(Random.value/3);
		}
		lineEnd=true;
	}
	
	public virtual IEnumerator Stamp(int day,string hn) {
		string[] d= JsDataManager.CalcDate(day);
		sign[0].text= d[0]+"/"+d[1];
		yield return new WaitForSeconds(0.3f);
		sign[1].text= hn;
		yield return new WaitForSeconds(0.3f);
	}
	public virtual void LineInteractable(bool on){
		for(var a=0;a<3;a++) tex[a].raycastTarget= on;
	}
}
