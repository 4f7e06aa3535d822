/*
 * Writes a string into one Text and fades it in through FIO.Tex; writing stays true while the fade
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RoomText : MonoBehaviour {

	public	Text	T;
	public	bool	writing;
	Coroutine	fade;

	public	void SetColor(Color col){
		T.color=col;
	}
	public	IEnumerator Draw(string str,float sec){
		if(writing)StopCoroutine(fade);
		writing=true;
		T.text=str;
		yield	return	fade=StartCoroutine(FIO.Tex(T,true,sec));
		writing=false;
	}
}
