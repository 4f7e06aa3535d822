/*
 * Gives the player an item, taking the id from itemNo or from SceneSub[useSS], and drawing from
 * DropList when the id is negative.
 */
using UnityEngine;

public class F_GetItem : MonoBehaviour {
	public int useSS;
	public int itemNo;
	public string __itemName;
	public int DPcost;
	public virtual void Effect () {
		int id = itemNo;
		int DP = DPcost;
		PlayerCtrl PL = GameObject.FindWithTag ("Player").GetComponent<PlayerCtrl> ();
		if (useSS != -1)id=PL.P.SceneSub[useSS];
		if (id < 0) {
			int[] DropList=PL.IL.DropList;
			id = RandomOne.Int (DropList,true);
		}
		// A DPcost of -1 uses the item's own DP; any positive cost is charged through
		// ChangeValue1(7, -DP).
		if (DP == -1)DP = PL.IL.Id [id].DP;
		if (DP > 0)PL.ChangeValue1 (7,-DP,false,false,true);

		PL.GetItem (id);
	}
	public virtual void Main(){
	}
}
