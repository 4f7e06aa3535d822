/*
 * Puts a scope overlay behind the player's UI that shows the walkable depth band and a marker at
 * the player's current depth. Initialize must run first, because it sets P; Draw then moves the
 * marker, and the label when shown, to P.P.Depth on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScopeCtrl : MonoBehaviour {
	
	public	Image		Ln;
	public	RectTransform	Rects;
	public	int		now;
	public	Color[]		col;
	public	RectTransform	pos;
	public	Text[]		lnData;
	public	PlayerCtrl	P;
	public	bool		num;
	public void Initialize(PlayerCtrl player){
		P=player;
		transform.SetParent(P.transform,false);
		transform.SetAsFirstSibling();
		int[] size=P.LY.Walkable;
		transform.localScale=new Vector3(1,1,1);
		// With Walkable {100,400}, the overlay is 460 high, and the band starts at 100 with a
		// height of 300.
		GetComponent<RectTransform>().sizeDelta=new Vector2(GetComponent<RectTransform>().sizeDelta.x,size[1]+60);
		Rects.anchoredPosition=new Vector2(Rects.anchoredPosition.x,size[0]);
		Rects.sizeDelta=new Vector2(Rects.sizeDelta.x,size[1]-size[0]);
		Ln.gameObject.SetActive(true);
		pos.anchoredPosition=new Vector2(8,pos.anchoredPosition.y);
		pos.anchoredPosition=new Vector2(pos.anchoredPosition.x,P.P.Depth);
		pos.gameObject.SetActive(true);
		// A FieldScope of 2 also shows the lane and the depth numbers as labels.
		if(P.P2.FieldScope==2){
			num=true;
			lnData[0].text="Lane:"+P.P2.Lane;
			lnData[1].text=P.LY.Walkable[0]+"";
			lnData[2].text=P.P.Depth+"";
			lnData[3].text=P.LY.Walkable[1]+"";
			for(ushort i=0;i<lnData.Length;i++)lnData[i].gameObject.SetActive(true);
		}
	}
	public void Draw(){
		pos.anchoredPosition=new Vector2(pos.anchoredPosition.x,P.P.Depth);
		if(num)	lnData[2].text=P.P.Depth+"";
	}
}
