/*
 * Drives a set of UI layers held in parallel arrays that share one layer index: each layer has a
 * RectTransform, an Image, a stored resting position and a keep flag. Set places a layer and
 * records its position in pos. Shaked displaces a layer and then hands off to ShakeEnd, which
 * eases it back to that recorded position. ResetScene clears every layer except those marked by
 * KeepLy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class GraphicCtrl : MonoBehaviour {
	/// <summary>
	/// Ly, LyImg, pos and keepImg are indexed by the same layer number, so each must hold at least
	/// Ly.Length entries.
	/// </summary>
	public RectTransform[] Ly;
	public Image[] LyImg;
	public Vector3[] pos;
	public bool[] keepImg;

	public virtual void ResetScene(){
		for(var a=0;a<Ly.Length;a++){
			if(!keepImg[a]){
				LyImg[a].sprite=null;
				Ly[a].anchoredPosition= Vector3.zero;
				Ly[a].localScale= Vector3.one;
				Ly[a].sizeDelta=new Vector2(640,400);
				LyImg[a].color= Vector4.zero;
				
			}else{
				Debug.Log("Keep Gra:"+a);
				// Clearing the flag makes KeepLy protect a layer for one reset only.
				keepImg[a]=false;
			}
		}
	}
	
	public virtual void KeepLy(int i){
		keepImg[i]=true;
	}
	
	public virtual void BaseColor(Color col) {//自身の色を変える
		GetComponent<Image>().color=col;
	}
	
	public virtual IEnumerator Lerp(Color col, int ly,float sec) {
		Color oc=LyImg[ly].color;
		float t=0;
		while(t<1){
			// t advances by frame time divided by sec, so the fade lasts about sec seconds.
			t+= Time.deltaTime/sec;
			LyImg[ly].color= Color.Lerp(oc,col,t);
			yield return null;
		}
	}				
	public virtual IEnumerator LerpScale(float sca,int ly,float sec) {
		float t=0;
		Vector3 osc=Ly[ly].localScale;
		while(t<1){
			t+= Time.deltaTime/sec;
			Ly[ly].localScale= Vector3.Lerp(osc,new Vector3(sca,sca,0),t);
			yield return null;
		}
	}

	public virtual void Set(Sprite img, Color col, int ly, Vector3 po, float sc){//画像指定
		if(img){
			LyImg[ly].sprite=img;
			LyImg[ly].SetNativeSize();
		}
		pos[ly]=po;
		Ly[ly].anchoredPosition=po;
		Ly[ly].localScale=new Vector3(sc,sc,1);
		LyImg[ly].color=col;
	}
	
	public virtual void Vanish(int ly, float sec) {
		StartCoroutine(FIO.Img(LyImg[ly],false,sec));
	}
	
	
	public virtual IEnumerator Way(bool ahead,float sec) {
		// Copies layer 1 onto layer 3, passes layer 3 to FIO.Img, then scales it toward 0.7, or
		// toward 1.3 when ahead, over sec seconds.
		Set(LyImg[1].sprite,LyImg[1].color,3,Ly[1].anchoredPosition,1);
		StartCoroutine(FIO.Img(LyImg[3],false,sec));
		float sc=0.7f;//先に進む場合は逆
		if(ahead) sc=1.3f;//1.3倍沈める 進む
		yield return StartCoroutine_Auto(LerpScale(sc,3,sec));//3の大きさを変更
	}
	
	public virtual IEnumerator Shaked(int l,float pow, float Xdir,float Ydir,int tofro)	{
		Ly[l].anchoredPosition= new Vector2(Ly[l].anchoredPosition.x+pow*Xdir,Ly[l].anchoredPosition.y+pow*Ydir);
		switch(tofro){
			// Each frame divides pow by 1.1 and flips direction until pow is 5 or less. For
			// example, pow 10 becomes 15 in case 1 and stops after 12 frames at about 4.78. Any
			// tofro other than 1 to 3 applies only the first offset.
			case(1):pow*=1.5f;	while(pow> 5){			pow/=1.1f;		Xdir=-Xdir;	Ly[l].anchoredPosition= new Vector2(Ly[l].anchoredPosition.x+pow*Xdir,Ly[l].anchoredPosition.y+pow*Ydir/50); yield return null;}
			break;
			case(2):			while(pow> 5){			pow/=1.1f;		Ydir=-Ydir;	Ly[l].anchoredPosition= new Vector2(Ly[l].anchoredPosition.x+pow*Xdir/5,Ly[l].anchoredPosition.y+pow*Ydir); yield return null;}
			break;
			case(3):			while(pow> 5){			pow/=1.1f;		Xdir=-Xdir;	Ydir=-Ydir;	Ly[l].anchoredPosition= new Vector2(Ly[l].anchoredPosition.x+pow*Xdir,Ly[l].anchoredPosition.y+pow*Ydir); yield return null;}
			break;
		}
		StartCoroutine(ShakeEnd(l,pow));
	}				
	
	public virtual IEnumerator ShakeEnd(int l,float time) {
		// Duration is min(time,9)/5 seconds, so a leftover pow of 4.78 gives about 0.96 s.
		time= Mathf.Min(time,9)/5;
		float t=0;
		Vector3 opos= Ly[l].anchoredPosition;
		while(t<1){
			Ly[l].anchoredPosition= Vector3.Lerp(opos,pos[l],t);
			yield return null;
			t+= Time.deltaTime/time;
		}
		Ly[l].anchoredPosition= pos[l];
	}

	public virtual IEnumerator ParaPara(int ly,Sprite[] imgs, Color[] colors, Vector3[] pos, float[] sca, float sec){
		// colors, pos and sca need at least imgs.Length entries. The pos parameter hides the
		// field, but Set still writes the field.
		for(var i=0;i< imgs.Length;i++){
			Set(imgs[i],colors[i],ly,pos[i],sca[i]);
			yield return new WaitForSeconds(sec);
		}
	}
}
