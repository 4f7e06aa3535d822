/*
 * Stores a shop item index in SceneSub slot 3. With buyback it copies slot 2; otherwise it draws
 * from ShopList, redrawing while the pick is a friend item for which CheckFriend returns true.
 */
using UnityEngine;

public class SP_SetItem : MonoBehaviour {

	public bool buyback;
    public void ChangeText() {
        Debug.Log("flg_SetItem");
		PlayerCtrl Self = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		if (buyback) {
			Self.P.SceneSub[3] = Self.P.SceneSub[2];
		}
		else {
			int randomNum = 0;
			bool End = false;
			while (!End) {
				randomNum = RandomOne.Int(Self.IL.ShopList, true);
				if (Self.IL.Id[randomNum].EffectType == It_Ef.friend && Self.CheckFriend(Self.IL.Id[randomNum].EffectVal)) {}
				else End = true;
			}
			Self.P.SceneSub[3] = randomNum;
		}
	}

	public void Main() {}

}
