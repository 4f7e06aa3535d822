/*
 * Sets the first text color of the SentenceCtrl on the MG-tagged object; Start logs an error
 * naming the root and parent objects.
 */
using UnityEngine;

public class xxF_TextColorChange : MonoBehaviour {
	public Color textColor;
	public SentenceCtrl Sen;

	public void Start () {
		Debug.LogError("Wrong Object: [ " + transform.root.gameObject.name + " ] > " + transform.parent.gameObject.name);
		Sen = GameObject.FindWithTag("MG").GetComponent<SentenceCtrl>();
	}
	
	public void Effect() {
        Sen.textColor[0] = textColor;
	}
	
	public void Main() {}
}
