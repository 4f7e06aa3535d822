/*
 * Marks parameters for a check by copying the parameter indices into the player's SceneSub slots
 * from 0. For the first rectColor.Length entries it also attaches a ParaRect prefab under the
 * matching parameter name label.
 */
using UnityEngine;
using System.Collections;

public class F_ParameterFrame : MonoBehaviour {
	
	public string _comment = "Check / Up";
	public int[] parameter;
	public int[] rectColor;
	public int[] choiceChange;

	public void Start () {}

	public IEnumerator Effect () {
		Debug.Log("paraRect!");
		yield return null;
        
        PlayerCtrl PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
        for (int i = 0; i < parameter.Length; i++) 
        {
            PL.P.SceneSub[i] = parameter[i];
            if(i < rectColor.Length) {
                Transform target = PL.ParaNameTexs[parameter[i]].transform;
                GameObject Prefab = Instantiate(
                    Resources.Load("Effect/ParaRect")
                    ) as GameObject;
                Prefab.transform.SetParent(target, false);
            }
        }
        // Written after the loop from slot 2 on, so it overrides parameter entries at index 2 and
        // beyond.
        for(int i = 0; i < choiceChange.Length; i++) PL.P.SceneSub[2+i] = choiceChange[i];
	}

	public void Main() {}

}
