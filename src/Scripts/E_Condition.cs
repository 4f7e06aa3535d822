/*
 * Decides whether an event's conditions hold for the current player and returns reverse as soon as
 * any check fails. Condition finds PlayerCtrl by the "Player" tag on every call and, for random
 * events, rebuilds the single f1 check from a formula. A positive dice then lowers every
 * threshold. Player, emotion, hidden, event-history and drama-end checks run in that order. If all
 * of them pass, a final Dice.Roll decides the result. Each parameter array is paired with the
 * value array at the same index.
 */
using UnityEngine;

public class E_Condition : MonoBehaviour {
	/// <summary>
	/// Paired with f1_value by index, so both arrays must be the same length.
	/// </summary>
	public Pl_para[] f1_playerParameter;	//PlayerParameter
	public int[] f1_value;					//Parameter Value

	/// <summary>
	/// When false, MHP, confidence, hope, courage and talk read PL.PM slots 4, 0, 1, 2 and 3
	/// instead of the P fields; in random events it also lowers the threshold by 3.
	/// </summary>
	public bool ordinary;                   //Compare To PL_2
	public bool randomEvent;				//use Special Value for RandomEvent 
	/// <summary>
	/// Index into PL.P.SceneSub; the value stored there picks the parameter from PlayerCtrl.Para.
	/// </summary>
	public int useSceneSub;					//if randomEvent true

	public Em_para[] f0_emotionParameter;	//EmotionParameter
	public int[] f0_value;					//Emoption Value

	public Sc_para[] f2_hideParameter;		//PL_Hide Parameter
	public int[] f2_value;					//Hide Value

	public int[] f3_sceneSub;				//Enable use event history
	public int[] f3_value;					//Event contents value

	/// <summary>
	/// Paired with f4_dramaId by index; a layer of -1 means the player's current layer.
	/// </summary>
	public int[] f4_layer;					//for isTrueEndRank
	public int[] f4_dramaId;				//for isTrueEndRank


	/// <summary>
	/// Bound passed to the closing Dice.Roll after every other check has passed.
	/// </summary>
	public int f5_randomDiceUnder;          //Ramdom Dice

	/// <summary>
	/// Returned on any failed check; the final roll returns its negation on success, so setting it
	/// inverts the whole test.
	/// </summary>
	public bool reverse;					//Reversed Key

	PlayerCtrl PL;
	
	public virtual bool Condition(int dice) {
		PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();

		if (randomEvent) {
			f1_playerParameter = new Pl_para[]{PlayerCtrl.Para[PL.P.SceneSub[useSceneSub]]};
			// Threshold value = EventLV * 1.6 + (MapLayer + 1) * 2
			float fvalue = transform.root.GetComponent<EventTag> ().Lv * 1.6f;
			// For example, Lv 5 gives floor(8.0) = 8 and Layer 2 gives (2+1)*2 = 6, so the
			// threshold is 14, or 11 when ordinary.
			f1_value = new int[]{Mathf.FloorToInt(fvalue)+(PL.P2.Layer+1)*2};
			if(ordinary)f1_value[0] -= 3;
			Debug.Log ("Dice:"+dice+"for"+f1_value[0]);
		}

		//Compare Condition
		//Player Parameter
		if (dice > 0) {
			// A positive dice lowers each threshold by that amount, for example 14 with dice 4
			// becomes 10. The arrays themselves are rewritten; only f1 in random events is rebuilt
			// each call. Dice 0 or less leaves them unchanged.
			for (int i=0;i<f1_value.Length;++i){
				Debug.Log ("DiceRoll:"+dice+" border:"+f1_value[i]);
				f1_value[i] -= dice;
			}
			//Hide Parameter
			for (int i=0;i<f2_value.Length;++i){
				f2_value[i] -= dice;
			}
			//Event contents value
			for (int i=0;i<f3_value.Length;++i){
				f3_value[i] -= dice;
			}
			//Emotion Capa
			for (int i=0;i<f0_value.Length;++i){
				f0_value[i] -= dice;
			}
		}
		//Player Parameter
		for (int i=0; i<f1_playerParameter.Length; ++i) {
			// A value below its threshold fails. Friend, emotion and voice instead require exact
			// equality. An unknown parameter only logs an error and passes.
			Pl_para p = f1_playerParameter [i];
			if (p == Pl_para.HP) {
				if (PL.P.HP < f1_value[i]) {return reverse;}
			}else if (p == Pl_para.MHP) {
				if(ordinary){
					if (PL.P.MHP < f1_value[i]) {return reverse;}
				}else{
					if (PL.PM [4] < f1_value[i]) {return reverse;}
				}
			}else if (p == Pl_para.confidence) {
				if(ordinary){
					if (PL.P.Confidence < f1_value[i]) {return reverse;}
				}else{
					if (PL.PM [0] < f1_value[i]) {return reverse;}
				}
			}else if (p == Pl_para.hope) {
				if(ordinary){
					if (PL.P.Hope < f1_value[i]) {return reverse;}
				}else{
					if (PL.PM [1] < f1_value[i]) {return reverse;}
				}
			}else if (p == Pl_para.courage) {
				if(ordinary){
					if (PL.P.Courage < f1_value[i]) {return reverse;}
				}else{
					if (PL.PM [2] < f1_value[i]) {return reverse;}
				}
			}else if (p == Pl_para.talk) {
				if(ordinary){
					if (PL.P.Talk < f1_value[i]) {return reverse;}
				}else{
					if (PL.PM [3] < f1_value[i]) {return reverse;}
				}
			}else if (p == Pl_para.DP) {
				if (PL.P.DP < f1_value[i]) {return reverse;}
			}else if (p == Pl_para.EXP) {
				if (PL.P.EXP < f1_value[i]) {return reverse;}
			}else if (p == Pl_para.LV) {
				if (PL.P.LV < f1_value[i]) {return reverse;}
			}else if (p == Pl_para.DreamTime) {
				if (PL.P.DreamTime < f1_value[i]) {return reverse;}
			}else if (p == Pl_para.friend) {
				if (PL.P.Friend != f1_value[i]) {return reverse;}
			}else if (p == Pl_para.emotion) {
				if (PL.P.Emotion != f1_value[i]) {return reverse;}
			}else if (p == Pl_para.voice) {
				if (PL.P.Voice != f1_value[i]) {return reverse;}
			}else {Debug.LogError ("Unexpected!!!");}
		}
		//EmotionParameter
		for (int i=0; i<f0_emotionParameter.Length; ++i) {
			// Capacity and damage values are indexed by Emtype; a parameter matching no branch
			// passes.
			Em_para p = f0_emotionParameter [i];
			if (p == Em_para.cap_Anger) {
				if (PL.P.CapaEmotion [(int)Emtype.Anger] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.cap_Sad) {
				if (PL.P.CapaEmotion [(int)Emtype.Sad] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.cap_Empty) {
				if (PL.P.CapaEmotion [(int)Emtype.Empty] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.cap_Fear) {
				if (PL.P.CapaEmotion [(int)Emtype.Fear] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.dmg_Anger) {
				if (PL.P.EmotionDmg [(int)Emtype.Anger] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.dmg_Sad) {
				if (PL.P.EmotionDmg [(int)Emtype.Sad] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.dmg_Empty) {
				if (PL.P.EmotionDmg [(int)Emtype.Empty] < f0_value[i]) {return reverse;}
			}else if (p == Em_para.dmg_Fear) {
				if (PL.P.EmotionDmg [(int)Emtype.Fear] < f0_value[i]) {return reverse;}
			}
		}
		//Hide Parameter
		for (int i=0; i<f2_hideParameter.Length; ++i) {
			// Lane and EnemyId must match exactly. FullBelong ignores f2_value and relies on
			// CheckFullBelonging.
			Sc_para p = f2_hideParameter [i];
			if (p == Sc_para.Lane) {
				if (PL.P2.Lane != f2_value[i]) {return reverse;}
			}else if (p == Sc_para.Depth) {
				if (PL.P.Depth < f2_value[i]) {return reverse;}
			}else if (p == Sc_para.ShopEXP) {
				if (PL.P2.ShopEXP < f2_value[i]) {return reverse;}
			}else if (p == Sc_para.ShopLV) {
				if (PL.P2.ShopLV < f2_value[i]) {return reverse;}
			}else if (p == Sc_para.CatEXP) {
				if (PL.P2.CatEXP < f2_value[i]) {return reverse;}
			}else if (p == Sc_para.EnemyId) {
				if (PL.P2.EnemyId != f2_value[i]) {return reverse;}
			}else if (p == Sc_para.FullBelong) {
				if (!PL.CheckFullBelonging()) {return reverse;}
			}else if (p == Sc_para.CapaBelongings) {
				if (PL.P2.CapaBelongings < f2_value[i]) {return reverse;}
			}else if (p == Sc_para.Subjectivity) {
				if (PL.P.Subjectivity < f2_value[i]) {return reverse;}
			}else if (p == Sc_para.Flexibility) {
				if (PL.P.Flexibility < f2_value[i]) {return reverse;}
			}
		}
		//EventFlags
		for (int i=0; i<f3_sceneSub.Length; ++i) {
			// Each f3_sceneSub entry indexes SceneSub, whose value must be at least the paired
			// f3_value.
			if (PL.P.SceneSub [f3_sceneSub [i]] < f3_value [i]) {return reverse;}
		}
		//for Final Link
		int[] T;
		for (int i=0; i<f4_layer.Length; ++i) {
			// The current layer is written back into the array, so later calls keep using that
			// layer.
			if(f4_layer[i] == -1)f4_layer[i] = PL.P2.Layer;
			T = PL.P2.GetDramaEnd (f4_layer [i]);
			// A zero at the drama id in the layer's GetDramaEnd array counts as not reached.
			if (T[f4_dramaId[i]]==0) {return reverse;}
		}
		return (Dice.Roll(1,f5_randomDiceUnder)?!reverse:reverse);
	}

	public virtual void Main(){

	}
}
