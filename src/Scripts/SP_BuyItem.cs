/*
 * Announces the item whose index is in SceneSub slot 3, with its DP price. It makes the first
 * E_Condition among the children require that much DP, and firstItem also stores the index in slot
 * 2.
 */
using UnityEngine;

public class SP_BuyItem : MonoBehaviour {

	public bool firstItem;
    public void ChangeText() {
		PlayerCtrl Self = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		int randomNum;
		randomNum = Self.P.SceneSub[3];
        Item I = Self.IL.Id[randomNum];
        string name = I.Name;
		int DP = I.DP;
		SendMessage("ShopMessage", name + "だよ！（"+ DP + "夢Ｐ）");
		E_Condition[] EC = GetComponentsInChildren<E_Condition>(true);//規定以下なら進まない
		EC[0].f1_playerParameter[0] = Pl_para.DP;
		EC[0].f1_value[0] = DP;
        if (firstItem) Self.P.SceneSub[2] = randomNum;
	}
	
	public void Main() {}

}
