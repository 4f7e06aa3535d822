/*
 * On ChangeText, optionally renames the "Enemy" EnameCtrl, then sends Tchange to replace "$E" with
 * its name.
 */
using UnityEngine;

public class F_EnemyName : MonoBehaviour {
	public bool appear;

	public virtual void Start () {
	}
	public virtual void ChangeText(){
		EnameCtrl TMP = GameObject.FindWithTag ("Enemy").GetComponent<EnameCtrl> ();
		if (appear) {
			TMP.ChangeName();
		}
		SendMessage ("Tchange", new string[]{"$E",TMP.nam});
	}
	public virtual void Main(){
	}
}
