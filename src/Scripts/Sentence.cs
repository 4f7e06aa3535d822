/*
 * Animates one text line. In slides it from x 640 to x1, then either drifts it to x2 over limit
 * seconds or, when limit is 0, holds it until interrupt is set. Out then slides it to x -680 while
 * fading. Other code sets interrupt to skip; with E set, a skip counts only after 0.45 s or while
 * SEN.cancel is on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
[System.Serializable]
public class Sentence : MonoBehaviour {
	public SentenceCtrl SEN;
	public Abutton A;
	public bool E;
	public RectTransform R;
	public Text T;
	public bool flash;//Press文
	public bool interrupt;
	public bool pass;
	public virtual void SetE(bool e){E=e;}
	public virtual void ChangeY(float Y){Vector2 p = R.anchoredPosition; p.y = Y; R.anchoredPosition = p;}
	public virtual void Reset(){
		Vector2 p = R.anchoredPosition; p.x = 640; R.anchoredPosition = p;
		Color c = T.color; c.a = 1; T.color = c;
		interrupt = false;
	}
	public virtual IEnumerator In(string tex,float limit,float x1,float x2){
		pass=false;//カーソル状態
		tex = tex.Replace("¥n","\n ");
		Reset();
		T.text = tex;
		float t=0;
		// Slide-in takes a twentieth of limit, but at least 0.15 s: limit 4 gives 0.2 s.
		float sec=Mathf.Max(limit/20,0.15f);
		if(limit==0){x1=x2;sec=0.15f;}
		while(t < 1){
			t += Time.deltaTime/sec;
			Vector2 p = R.anchoredPosition;
			p.x = Mathf.Lerp(640,x1,t);
			R.anchoredPosition = p;
			yield return null;
		}
		float o=R.anchoredPosition.x;
		t=0;
		float ready=0;
		interrupt=false;
		if(!SEN.cancel){
		if(limit!=0){
		while(t < 1){
			Vector2 p = R.anchoredPosition;
			p.x = Mathf.Lerp(o,x2,t);
			R.anchoredPosition = p;
			yield return null;
			t+=Time.deltaTime/limit;
			ready+=Time.deltaTime;
			// Without E any interrupt ends the drift at once; an early one under E is dropped.
			if(interrupt){
				if(!E)break;
				if(ready>0.45f||SEN.cancel)break;
				interrupt=false;
			}
		}
		// Set so that Out's loop, which runs only while interrupt holds, moves the line off.
		interrupt = true;
		}else{
		while(!interrupt){
			yield return null;
			ready+=Time.deltaTime;
			if(interrupt&&E){interrupt = SEN.cancel||ready>0.45f;}
		}}}
		StartCoroutine(Out());
	}
	public virtual IEnumerator Out(){
		float t=0;
		float o=R.anchoredPosition.x;
		pass=true;
		// Stops early if interrupt is cleared, e.g. by Reset from a new In; alpha reaches 0 at t =
		// 2/3, about 0.08 s in.
		while (!(t>=1f)&&interrupt) {
			t += Time.deltaTime*8;
			Vector2 p = R.anchoredPosition;
			p.x = Mathf.Lerp(o,-680,t);
			R.anchoredPosition = p;
			Color c = T.color;
			c.a = 1-t*1.5f;
			T.color = c;
			yield return null;
		}
	}
	public virtual void SetColor(Color c){T.color=c;}
	public virtual void SetAlpha(float a){Color c = T.color; c.a = a; T.color = c;}
	public virtual string GetText(){return T.text;}
	public virtual void Flashing(bool on){flash=on;if(on)StartCoroutine(Flash());}
	IEnumerator Flash(){
		while(flash){
			float t=1;
			// Each pulse fades alpha from 1 to 0.5 over one second before restarting.
			while(t>0.5f){t-=Time.deltaTime/2;SetAlpha(t);yield return null;}
			yield return null;
		}
		SetAlpha(1);
	}
	public virtual void Main() {}
}
