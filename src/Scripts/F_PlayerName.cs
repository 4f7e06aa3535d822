/*
 * Replaces the $P placeholder with the player's name, read from saved global info, by sending
 * Tchange to this object's components.
 */
using UnityEngine;

public class F_PlayerName : MonoBehaviour {
    public PlayerName nameType;
    public bool Hikaru;
    public string __Comment = "姓/姓1/名/名2/姓名";

    public void ChangeText() {
		JsGlobalInfo glo = JsDataManager.LoadGlobalInfo();
        // HikaruCall in the active slot chooses the name form: 0 to 4 map to family, family1,
        // first, first2 and full, and other values keep the inspector setting.
        if (Hikaru) {
            JsPlayerSub playerSub = JsDataManager.LoadPlayerSub(glo.UsingSlot);
            int call = playerSub.HikaruCall;
            if (call == 0) nameType = PlayerName.family;
            else if (call == 1) nameType = PlayerName.family1;
            else if (call == 2) nameType = PlayerName.first;
            else if (call == 3) nameType = PlayerName.first2;
            else if (call == 4) nameType = PlayerName.full;
        }
        string name = glo.GetName(nameType);
		SendMessage("Tchange", new string[] { "$P", name });
	}


    public void Main() { }
}
