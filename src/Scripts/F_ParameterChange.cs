/*
 * Applies a list of stat changes to the player through PlayerCtrl, one per frame, then hidden
 * parameters and scene sub-values. A running bonus, add, can start from a current stat and grow by
 * random amounts, and it is added to each later value. The value arrays are changed in place, so
 * repeated runs build on earlier totals.
 */
using UnityEngine;
using System.Collections;

public class F_ParameterChange : MonoBehaviour {

	public Pl_para[] f1_playerParameter;
	public int[] f1_value;
	public bool randomEvent;
	public int useSceneSub;
	public Sc_para[] f2_hideParameter;
	public int[] f2_value;
	public int[] f3_sceneSub;
	public int[] f3_value;
	public bool getParameter;
	public Pl_para getTarget;
	public bool percent;
	public bool dmg;//ダメージ時は消費を超えて強制的に消費
	public int randomAdd;

	public IEnumerator Effect() {
		PlayerCtrl MG = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		SentenceCtrl SEN = MG.SEN;
		int add = 0;
        if (getParameter) add += MG.GetParameter0(getTarget);
        // For a random event with no stat listed, the stat is taken from PlayerCtrl.Para, indexed
        // by the scene sub-value at slot useSceneSub.
        if (randomEvent && f1_playerParameter.Length == 0) 
            f1_playerParameter = new Pl_para[] { PlayerCtrl.Para[MG.P.SceneSub[useSceneSub]] };
		int p = 0;
		for (int i=0; i<f1_playerParameter.Length; ) {              //length=要素数
			while(!SEN.isEnd) yield return null;

			Pl_para PP = f1_playerParameter[i];	
            // Maps the stat to the index ChangeValue1 expects; voice and friend are applied
            // directly and skip both the bonus and the frame wait.
            if (PP == Pl_para.MHP)          p = 4;
            else if (PP == Pl_para.HP)      p = 5;
            else if (PP == Pl_para.confidence) p = 0;
            else if (PP == Pl_para.hope)    p = 1;
            else if (PP == Pl_para.courage) p = 2;
            else if (PP == Pl_para.talk)    p = 3;
            else if (PP == Pl_para.DP)      p = 7;
            else if (PP == Pl_para.DreamTime) p = 6;
            else if (PP == Pl_para.EXP)     p = 8;
            else if (PP == Pl_para.voice) { MG.Voice(f1_value[i++]); continue; }
            else if (PP == Pl_para.friend) { MG.GetFriend(f1_value[i++]); continue; }
            else Debug.LogError("Check_Pl_para(or Add Parameter on Script)");

            // Random events rescale EXP by the level on the root EventTag. Otherwise a random
            // amount below randomAdd is added to the bonus, because the int Random.Range excludes
            // its maximum.
            if (randomEvent) {
				if (f1_playerParameter[i] == Pl_para.EXP) {
					int lv = transform.root.GetComponent<EventTag>().Lv;
					Debug.Log("Rnd_Lv:" + lv);
					f1_value[i] = (int) MG.EXPcalc(float.Parse(f1_value[i] + ""), lv);
				}
			}
			else add += Random.Range(0, randomAdd);
			
			// The bonus accumulates: with randomAdd 0 and getParameter giving 10, values 5 and 3
			// become 15 and 13.
			f1_value[i] += add;
			if (f1_playerParameter[i] == Pl_para.HP && dmg) MG.Damage(f1_value[i], percent, true);
			else MG.ChangeValue1(p, f1_value[i], percent, true, true);
			i++;
			yield return null;
		}
		
		// Hidden parameters and scene sub-values get the final bonus, with no wait between items.
		for (int i=0; i<f2_hideParameter.Length; i++) {
			f2_value[i] += add;
			MG.ChangeValue2(f2_hideParameter[i], f2_value[i]);
		}

		for (int i=0; i<f3_sceneSub.Length; i++) {
			f3_value[i] += add;
            MG.ChangeValue3(f3_sceneSub[i], f3_value[i]);
		}
	}
	
	public void Main() {}
        
}
