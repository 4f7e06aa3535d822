/*
 * Builds a skill shop: dims the heart panel, spawns SelectPanel under the player and offers
 * randomly chosen skills the player lacks; Chosen then applies the player's pick.
 */
using UnityEngine;

public class E_Panel : MonoBehaviour {
	PlayerCtrl PL;
	int[] skills;
	public virtual void Run(){
		PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		PL.Heart.PanelScale (false,0.15f);
		PL.Heart.HeartBreak (true);
		PL.Heart.GetComponent<UnityEngine.UI.Image> ().enabled = false;
		GameObject obj = Instantiate (Resources.Load ("Effect/SelectPanel")) as GameObject;

		obj.transform.SetParent (PL.transform,false);

		int num = 10;
		// Offer count grows by one per 20 CatEXP and is capped at 10; for example, CatEXP 45 gives
		// 45/20+1 = 3.
		int max = Mathf.Min ((PL.P2.CatEXP) / 20 + 1, 10);
		skills = new int[num];
		string[] texts = new string[num];
		
		Skill[] list = PL.IL.SkillList;
		int id=0;
		for (int i=0; i<list.Length; ++i) {
			// Each skill is skipped half the time, so fewer than max may be offered; unused slots
			// keep 0 and null.
			if (Random.value >= 0.5f)continue;
			if (SkillCheck(i)) {continue;}

			skills [id] = i;
			texts [id] = PL.IL.GetSkillName(i);
			++id;
			if (id == max) {//max件見つけたら終了
				break;
			}
		}
		obj.GetComponent<SelectPanel> ().SkillShop (skills, texts);
	}
	public virtual void Chosen(int sl){
		// Slot 9 stores -1 in SceneSub[0], which E_Present treats as cancel. Any other slot grants
		// the skill's item and calls ChangeValue1(7, -60).
		if(sl == 9)PL.P.SceneSub[0] = -1;
		else{
		int itemId = PL.IL.GetSkillItemId (skills [sl]);
		PL.GetItem (itemId);
		PL.ChangeValue1(7,-60,false,false,false);
		}
	}
	public virtual bool SkillCheck(int id){
		// A skill counts as owned if it is in either of the first two Skill slots or its item is
		// already held.
		for (int i=0; i<2; ++i) {
			if(PL.P.Skill[i]==id){return true;}
		}
		int itemId = PL.IL.GetSkillItemId (id); 
		return PL.CheckItem (itemId);
	}
	
	public virtual void Main(){
	}
}
