/*
 * Broadcasts Effect, waits one frame, then has the "MG" object switch to TimeLine through
 * ChangeTL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class E_Jump : MonoBehaviour {
	public Transform TimeLine;

	public virtual void Start () {
	}
	public virtual IEnumerator Run(){
		SendMessage ("Effect",SendMessageOptions.DontRequireReceiver );
		yield return null;
		GameObject.FindWithTag ("MG").SendMessage("ChangeTL",TimeLine);
	}
	public virtual void Main(){
	}
}
