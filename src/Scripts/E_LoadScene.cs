/*
 * Ends the event through EventMG.End on the "MG" object, passing the scene, drama, sub, end flag
 * and battle type. If that object has no EventMG, it waits for R_SentenceCtrl and then calls
 * R_EventMG.End with sceneMG alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class E_LoadScene : MonoBehaviour{
	public string __Comment;
	public int sceneMG;
	public int dramaId;
	public int sub;
	public int EndFlg;
	public int BattleType;
	public virtual IEnumerator Run(){
		GameObject OBJ = GameObject.FindWithTag ("MG");
		EventMG MG = OBJ.GetComponent<EventMG> ();
		yield return null;
		if (MG) {
			MG.End (sceneMG,dramaId,sub,EndFlg,BattleType);
			yield break;
		}else{
			//For Return Scene at 6th tl
			R_SentenceCtrl SEN = OBJ.GetComponent<R_SentenceCtrl>();
			bool flg = false;

			// Checks once per frame until none of the first five play slots is set.
			while (!flg) {//exit while state 
				flg = true;
				for (int i=0; i<5; i++)if (SEN.play [i]) {flg = false;break;}
				yield return null;
			}
			OBJ.GetComponent<R_EventMG> ().End (sceneMG);
		}
	}
	
	public virtual void Main(){
	}
}
