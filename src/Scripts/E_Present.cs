/*
 * Acts on SceneSub[0]: 0 jumps to EmptyTL and -1 jumps to CancelTL. Any other value is an item id;
 * its EXP_K (skill shop) or EXP_M is added, the shop bar is redrawn and a message shows the gain.
 */
using UnityEngine;
using UnityEngine.UI;

public class E_Present : MonoBehaviour{
	public bool skillShop;
	public Transform EmptyTL;
	public Transform LVupTL;
	public Transform CancelTL;

	public virtual void Run(){
		EventMG EM = GameObject.FindWithTag ("MG").GetComponent<EventMG> ();
		PlayerCtrl PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();

		bool levelUp = false;

		int id = PL.P.SceneSub [0];
			if (id == 0) {
				EM.ChangeTL (EmptyTL);
			} else if (id == -1) {
				EM.ChangeTL (CancelTL);
			} else {
				int up=0;
				if (skillShop) {
					up = PL.IL.Id [PL.P.SceneSub [0]].EXP_K;
					PL.P2.CatEXP+=up;
					StartCoroutine (EM.shopBar.Draw (PL.P2.CatEXP));
				} else {
					up = PL.IL.Id [PL.P.SceneSub [0]].EXP_M;
					// Only the ShopEXP path can report a level-up, which switches to LVupTL
					// instead of calling EM.Next.
					levelUp = PL.ChangeValue2(Sc_para.ShopEXP,up);
					StartCoroutine (EM.shopBar.Draw (PL.P2.ShopEXP));
				}

				PL.SystemMessage (new string[]{
					"好感度が "+up+" 上がった。"},1.0f,4,PL.SE[2]);

				if (levelUp) {
					EM.ChangeTL (LVupTL);
				} else {
					StartCoroutine (EM.Next ());
				}
			}
	}
	public virtual void Main(){
	}
}
