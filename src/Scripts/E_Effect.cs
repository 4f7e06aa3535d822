/*
 * Activates its object, broadcasts Effect to its components, waits wait seconds, then asks the
 * "MG" object for Next unless Skip set cancel during the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class E_Effect : MonoBehaviour{
	public float wait;
	bool cancel=false;

	public virtual IEnumerator Run(){
		gameObject.SetActive ( true );
		yield return null;
		SendMessage ("Effect",SendMessageOptions.DontRequireReceiver );
		yield return null;
		yield return new WaitForSeconds (wait);
		if (cancel)yield break;
		Debug.Log ("Next by" + name + "<" + transform.parent.name);
		GameObject.FindWithTag ("MG").SendMessage ("Next");
	}
	public virtual void Skip(){
		cancel = true;
	}
	public virtual void Main(){
	}
}
