/*
 * Scrolls rect vertically inside par to follow a mouse drag, with easing. The drag stops when the
 * button is released or when an edge is reached, and the position is clamped at that edge.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

[System.Serializable]
public class ScrollPanel : MonoBehaviour {
	
	public	RectTransform	rect;
	public	RectTransform	par;
	public	bool		drag;
	public	void Start(){
	}
	public	IEnumerator	Drag(){
		if(drag)	yield break;
		drag=true;
		float zy=0;
		float ly=Input.mousePosition.y;
		float d=0;
		bool dir=false;
		while(drag){
			yield return null;
			d=Input.mousePosition.y-ly;
			ly=Input.mousePosition.y;
			dir=(d>0);
			// When an edge is reached during real movement, CheckStop clamps the position and the
			// drag ends.
			if(CheckStop(dir,rect.anchoredPosition.y)&&d!=0)drag=false;
			else{
				// zy adds up the mouse movement and shrinks by 1.2 each frame, so a single 30px
				// move shifts rect by 20px, then by about 16.7px on the next frame.
				zy+=d;
				rect.anchoredPosition=new Vector2(rect.anchoredPosition.x,rect.anchoredPosition.y+zy/1.5f);
				zy/=1.2f;
				if(!Input.GetMouseButton(0))drag=false;
			}

		}
	}
	bool CheckStop(bool dir,float y){
		bool chk=false;
		if(dir){
			// The upper limit is the content height minus the viewport height: with 900 and 600,
			// it is 300.
			float a=rect.sizeDelta.y-par.sizeDelta.y;
			chk=y>a;
			if(chk)rect.anchoredPosition=new Vector2(rect.anchoredPosition.x,a);
		}else{
			chk=y<0;
			if(chk)rect.anchoredPosition=new Vector2(rect.anchoredPosition.x,0);
		}
		Debug.Log("Drag:"+y+"=>"+chk);
		return chk;
	}
	public	void	Stop(){
		drag=false;
	}
	public	void	Resize(float y){
		rect.sizeDelta=new Vector2(rect.sizeDelta.x,y);
	}
	public	void	Kill(){
		Text[] texs=GetComponentsInChildren<Text>();
		// Turns all child texts a translucent grey.
		foreach(Text ud in texs)	ud.color=new Color(0.7f,0.7f,0.7f,0.7f);
	}
}
