/*
 * Shakes the chosen graphic layers through the player's GraphicCtrl, and can also trigger player
 * damage feedback and a cover effect.
 */
using UnityEngine;

public class F_Shake : MonoBehaviour {

	public bool[] ly;
	public float power;
	public float Xdir;
	public float Ydir;
	public int tofro;
	GraphicCtrl Gra;
    PlayerCtrl Pla;

    public void Start() {
        GameObject go = GameObject.FindWithTag("Player");
        if (go)
        {
            Pla = go.GetComponent<PlayerCtrl>();
            Gra = Pla.GrCt;
        }
    }

    public void Effect() {
		// The first four flags select layers 0–3, so ly needs at least four entries. Flag 4 calls
		// Damage with amount 0, and flag 5, read only when there are exactly six flags, runs
		// F_Cover with power.
		for (int i = 0; i< 4; i++){ 
			if(ly[i]) StartCoroutine(Gra.Shaked(i, power, Xdir, Ydir, tofro));
		}
        if (ly.Length > 4)
        {
            if(ly[4]) Pla.Damage(0, false, false);
            if (ly.Length == 6 && ly[5]) StartCoroutine(Pla.F_Cover(power, false));
        }
	}

	public void Main() {}
}
