/*
 * Fixes up the per-line timings of sen, lets ChangeText handlers rewrite its text through Tchange,
 * and queues it on the "TextLayer" SentenceCtrl once that is idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class E_Sentence : MonoBehaviour {
	public SENobj sen;

	public virtual void Start () {
	}
	public virtual IEnumerator Run () {
		SendMessage ("ChangeText", SendMessageOptions.DontRequireReceiver);
		yield return null;

		// An empty sec defaults to 5 seconds.
		if(sen.sec.Length==0)sen.sec= new float[]{5};
		// Pads sec to tex's length, filling with sec[0]; for example, {2,3} for four lines becomes
		// {2,3,2,last}.
		if (sen.sec.Length < sen.tex.Length) {
			float[] temp = sen.sec;
			float spare = sen.sec [0];
			sen.sec = new float[sen.tex.Length];
			for(int i=0;i<sen.sec.Length-1;++i){
				if(i>=temp.Length){sen.sec [i] = spare;continue;}
				sen.sec[i]=temp[i];
			}
			if (sen.auto) {
				sen.sec [sen.sec.Length - 1] = spare;
			} else {
				sen.sec [sen.sec.Length - 1] = 0;
			}
		}
		// Non-auto sentences end with 0 on the last line; auto sentences get at least 1 there, so
		// {2,0} becomes {2,1}.
		if (!sen.auto) {
			sen.sec [sen.sec.Length - 1] = 0;
		} else {
			if (sen.sec [sen.sec.Length - 1] == 0) {
				sen.sec [sen.sec.Length - 1] = 1;
			}
		}

		GameObject OBJ = GameObject.FindWithTag ("TextLayer");
		SentenceCtrl Sen = OBJ.GetComponent<SentenceCtrl> ();
		//アニメーション中は待つ
		while (!Sen.isEnd) {
			yield return null;
		}
		Sen.Stack (sen);
		Sen.E.SetWait(true);
	}
	public virtual void Tchange(string[] T){
		for(int i=0; i<sen.tex.Length; ++i){
			sen.tex[i] = sen.tex[i].Replace(T[0],T[1]);
		}
	}
	public virtual void ShopMessage(string str){
		sen.tex=new string[]{str};
	}
	public virtual void Main(){
	}
}
