/*
 * Rolls Dice.Deme(dice) and tests the first RectTransform from GetComponentsInChildren, which
 * includes this object if it has one; a pass runs that entry, otherwise the second is activated
 * and run.
 */
using UnityEngine;

public class E_ParameterCheckByDice : MonoBehaviour {
	public int dice;
	public virtual void Start () {
	}
	public virtual void Run(){

		RectTransform[] Rs = GetComponentsInChildren<RectTransform>(true);

		int num = Dice.Deme (dice);
		if(Rs[0].GetComponent<E_Condition>().Condition(num)){
			Rs[0].gameObject.SetActive (true);
			Rs[0].SendMessage ("Run");
		}else{
			Rs[1].gameObject.SetActive (true);
			Rs[1].SendMessage ("Run");
		}
	}
	public virtual void Main(){
	}
}
