/*
 * Runs the first entry whose E_Condition passes with dice 0, activating it first; if none passes,
 * the last RectTransform found runs as the default.
 */
using UnityEngine;

public class E_Switch : MonoBehaviour {
	public RectTransform[] Way;

	public virtual void Start () {

	}
	public virtual void Run(){
		Way = transform.GetComponentsInChildren<RectTransform>(true);

		for(int i=0;i<Way.Length-1;++i){
			// Every entry except the last must carry an E_Condition.
			if (Way[i].GetComponent<E_Condition>().Condition (0)) {
			Debug.Log("SwitchTo"+Way[i].gameObject.name);
				Way[i].gameObject.SetActive (true);
				Way [i].SendMessage ("Run");
				return;
			}
		}
		Way[Way.Length-1].gameObject.SetActive (true);
		Way [Way.Length-1].SendMessage ("Run");
	}
	


	public virtual void Main(){
	}
}
