/*
 * Opens the item list by starting ItemListCtrl.Run with true and returnSceneSub when Run arrives.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class E_ChooseItem : MonoBehaviour {
	public int returnSceneSub;
	public virtual void Run(){
		StartCoroutine(UnityEngine.GameObject.FindWithTag("ItemList").GetComponent<ItemListCtrl>().Run(true,returnSceneSub));
	}
	public virtual void Main() {}
}
