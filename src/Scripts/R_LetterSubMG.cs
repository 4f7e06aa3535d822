/*
 * Runs a letter-writing panel that also offers save-slot copying. Start takes the player records
 * from the R_TableMG tagged "MG", decides which letters in List.Id show today, and labels the Name
 * rows. Chosen picks a row, Write routes the button press by the current state, and the coroutines
 * reveal text through DrawLine, which reports completion through the shared lineEnd flag. Sending
 * a letter, copying a slot and backing out all call SubCancel on the manager and then destroy this
 * object. Name row 12 is both the copy entry and the letter's signature line.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
[Serializable]
public class R_LetterSubMG:MonoBehaviour{
	//選択項目
	public Text[] Name;
	public bool[] appear;
	public bool[] writable;
	public JsPlayer P;
	public JsPlayerSub P2;
	public  JsPlayerR PR;
	public JsGlobalInfo G;
	public LetterList List;
	public GameObject paper;
	public RoomText SubT;
	public string[] Str0;
	public bool action;
	public bool[] copying;
	public bool[] writing;
	public bool lineEnd;
	public int choice;
	public int day;


	public Text[] But;
	public string[] ButStr;

	/// <summary>
	/// P, PR and G are shared with the manager, while P2 is loaded for the slot in use. The writing
	/// and copying arrays are created at the end, so Chosen and Write must not run before Start.
	/// </summary>
	public virtual void Start() {
		R_TableMG R = GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
		P = R.P;//プレイヤーステータス
		PR = R.PR;//セーブに使う記憶用のステ
		G = R.G;
		P2 = JsDataManager.LoadPlayerSub (G.UsingSlot);
		day = PR.Day;
		for (int i = 0; i < appear.Length; i++) {
			Letter L = List.Id [i];
			// A letter shows only if it is unwritten, its checkflg flag is set and the day is
			// inside its window: with AppearHead 3 and AppearEnd 5, day 4 qualifies.
			appear [i] = (day >= L.AppearHead && day <= L.AppearEnd && !PR.LetterWritten[i] && PR.RealityDramaFlg [L.checkflg]);
			if (appear [i]) Name [i].text = List.Id [i].To;
			writable [i] = (day >= List.Id [i].WritableHead && day <= List.Id [i].WritableEnd);
		}
		if (PR.Motivation < 1) { ButtonOn(0, false); StartCoroutine(SubT.Draw("今は書く気になれない...", 0.4f)); } else StartCoroutine(SubT.Draw(RandomOne.Str(Str0), 0.4f));
		writing = new bool[2];
		copying = new bool[2];
	}
	public virtual void Chosen(int i) {
		// Ignores a repeat pick, a hidden row outside copy mode, and any pick once a copy is under
		// way.
		if (i == choice || (!appear [i] && !copying [0]) || copying [1]) return;
		if (copying [0]) {
			Name [i].color = new Color (0.5f, 0.5f, 1, 1);
			if (choice != -1) Name [choice].color = Color.white;
			// Each slot takes three rows in copy mode, so i / 3 is the slot number: row 7 gives
			// slot 2.
			StartCoroutine (SubT.Draw ("記憶" + (i / 3) + "が上書きされます！", 0.1f));
		} else {
			StartCoroutine (SubT.Draw (List.Id [i].PosiComment, 0.4f));
			Name [i].color = Color.blue;
			if (choice != -1) Name [choice].color = Color.grey;
			// Row 12 needs at least 80 RM, the amount DataCopy2 deducts. Without it the method
			// returns before choice changes.
			if(i == 12) if (G.RM >= 80) Name [i].color = new Color (1,1,0.8f,1); else {StartCoroutine(SubT.Draw("ＲＭが不足しています！",0.2f));return;}
		}
		choice = i;
		But[0].text = ButStr[1];
	}
	/// <summary>
	/// The checks are ordered: a pending send comes first, then no selection, then a copy target,
	/// then the copy entry. Anything else writes, fully or not depending on the letter's writable
	/// window.
	/// </summary>
	public virtual void Write() {
		if (action) return;
		if (writing [1]) { writing [1] = false;StartCoroutine(Send()); }
		else if (choice == -1) { if (!copying [0]) But [0].text = ButStr [2]; }
		else if (!copying[1] && copying [0])StartCoroutine ( DataCopy2 (choice / 3));
		else if (choice == 12) StartCoroutine (DataCopy ());
		else StartCoroutine (Writing (writable[choice]));
	}
	public virtual IEnumerator Writing(bool able) {
		writing [0] = true;
		Button[] button = paper.GetComponentsInChildren<Button> ();
		int i = 0; for (int count = button.Length; i < count; i++)button [i].interactable = false;
		ButtonOn(0, false);
		ButtonOn(1, false);

		// One Motivation is spent and saved before any text appears.
		PR.Motivation--;
		JsDataManager.SaveSceneR(PR);
		string Str = "...........書けた！";
		for (i = 0; i < Name.Length; i++) {
			Name [i].text = string.Empty;	
			Name [i].alignment = TextAnchor.MiddleLeft;
			Name [i].fontSize = 22;
			Name [i].color = Color.grey;
		}

		Name[12].GetComponent<Outline>().enabled = false;
		Name [12].alignment = TextAnchor.MiddleRight;
		Name [12].fontSize = 16;

		int line = 0;
		int LINE = List.Id [choice].Text.Length;
		// Outside the writable window only half the lines are written, capped at four: 10 lines
		// give 4 and 6 lines give 3.
		if (!able) LINE = Mathf.Min(4, LINE / 2);
		while (line < LINE) {
			int discribe = 1;
			StartCoroutine (DrawLine (List.Id [choice].Text [line], line, discribe));
			// Waits for DrawLine to set lineEnd, so only one line is revealed at a time.
			while (!lineEnd)
				yield return null;
			line++;
			yield return new WaitForSeconds(UnityEngine.Random.value);
			// Shows the first line characters of Str, so the progress text grows by one character
			// per finished line.
			StartCoroutine (SubT.Draw (Str.Substring (0,line), 0));
		}
		// An unwritable letter ends here with NegaComment and only button 1 enabled, so it can
		// never be sent.
		if (!able) {
			yield return new WaitForSeconds(1f);
			StartCoroutine (SubT.Draw (List.Id [choice].NegaComment, 0.6f));
			But[1].text = ButStr[4];
			ButtonOn(1, true);
			yield break;
		}
		string[] date = JsDataManager.CalcDate(PR.Day);
		StartCoroutine (DrawLine(date[0] + "月" + date[1] + "日", 11, 1));
		while (!lineEnd)
			yield return null;
		Name[12].text = G.FamilyName + " " + G.FirstName;
		// lineEnd is still true from the date line, so this wait passes at once.
		while (!lineEnd)
			yield return null;
		StartCoroutine (SubT.Draw (Str, 0.6f));
		But [0].text = ButStr [3];
		But [1].text = ButStr [4];
		// The next Write call will start Send.
		writing [1] = true;
		ButtonOn (0, true);
		ButtonOn (1, true);

	}
	/// <summary>
	/// Reveals d characters per step with a random pause of up to 0.2 s, and clears lineEnd while
	/// it runs.
	/// </summary>
	public virtual IEnumerator DrawLine(string tex, int li, int d) {

		lineEnd = false;
		int count = 0;
		while (count < tex.Length) {
			count = Mathf.Min(count + d, tex.Length);
			Name [li].text = tex.Substring (0, count);
			yield return new WaitForSeconds (UnityEngine.Random.value / 5);
		}
		lineEnd = true;
	}
	public virtual void Back() {
		// The action flag also blocks Write once leaving has begun.
		if (action) return;//連続防止
		action = true;
		StartCoroutine (BackSub ());
	}
	public virtual IEnumerator BackSub(){
		Destroy (paper);
		StartCoroutine(SubT.Draw ("やっぱり、今日はやめよう...", 0.3f));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG>().SubCancel ());
		Destroy (gameObject, 0.45f);  
	}
	public virtual IEnumerator Send(){
		Debug.Log ("Send");
		ButtonOn (0, false);
		ButtonOn (1, false);

		// Marking the letter written makes its appear check fail from now on.
		PR.LetterWritten [choice] = true;
		PR.BaseHope++;
		JsDataManager.SaveSceneR(PR);
		Destroy (paper);
		yield return StartCoroutine (SubT.Draw ("届きますように...", 0.5f));
		while (!Input.GetMouseButtonDown (0))
			yield return null;
		// Skips one frame so the click that ended the first wait does not also end the second.
		yield return null;
		StartCoroutine(SubT.Draw ("少し希望が湧いた！", 0.4f));
		while (!Input.GetMouseButtonDown (0))
			yield return null;
		StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG>().SubCancel ());
		Destroy (gameObject, 0.45f); 
	}
	public virtual IEnumerator DataCopy(){
		Debug.Log ("DataCopy");
		// Enters copy mode and clears the selection, so Chosen now accepts slot rows.
		copying [0] = true;
		choice = -1;
		StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG>().DataCopy ());
		JsPlayer[]Ps = new JsPlayer[4];
		JsPlayerR[]PRs = new JsPlayerR[4];
		JsPlayerSub[]P2s = new JsPlayerSub[4];
		for (int i = 0; i < 4; i++) {
			Ps [i] = JsDataManager.LoadPlayer (i);
			PRs [i] = JsDataManager.LoadPlayerR (i);
			P2s [i] = JsDataManager.LoadPlayerSub (i);
		}
		Image back;
		back = paper.GetComponent<Image> ();
		yield return StartCoroutine(FIO.Img (back, false, 1.2f));
		SubT.SetColor (Color.white);
		StartCoroutine (SubT.Draw ("記憶をコピーします。", 0.3f));
		for (int i = 0; i < Name.Length; i++) {
				Name [i].text = string.Empty;
				Name [i].color = Color.white;
		}
		var i2 = 0;
		for(int sl = 0; sl < 4; sl++){
			string[] str = new string[2];
			if (P2s [sl].MG == 0)
				str = new string[2]{ "記憶 " + sl + " _empty", string.Empty};
			else {
				str[0] = "記憶 " + sl + "　@" + PRs[sl].HandleName;
				string[] date = JsDataManager.CalcDate (PRs [sl].Day);
				// MG below 6 adds layer, level and HP; otherwise only the date and a fixed suffix
				// are shown.
				if(P2s [sl].MG < 6)str[1] = date[0] + "/" + date[1] + "　Ly." + P2s[sl].Layer + "　LV " + Ps[sl].LV+ "　HP " + Ps[sl].HP + "/" + Ps[sl].MHP;
				else str[1] =  date[0] + "/" + date[1] + "　部屋";
			}
			Name [i2].fontSize = 28;
				// The slot in use is tinted and unclickable, so it cannot be a copy target.
				if ((int)(i2 / 3) == G.UsingSlot) {

					Name [i2].color = new Color (1,0.7f,0.7f,1);
				Name [i2].raycastTarget = false;
				}
			Name [i2++].text = str[0];
			Name [i2].fontSize = 20;
			// Detail and spacer rows are not clickable, so only rows 0, 3, 6 and 9 can be chosen.
			Name [i2].raycastTarget = false;
			float a = 0.8f;
			var col = Name [i2].color;
			col.a = a;
			Name [i2].color = col;
			Name [i2++].text = str[1];
			Name [i2].raycastTarget = false;
			i2++;
		}
	}
	public virtual IEnumerator DataCopy2(int sl){
		copying [1] = true;
		ButtonOn (0, false);
		ButtonOn (1, false);
		// Ps, PRs and P2s refer to the live records. Setting their Id to sl saves the current
		// state into slot sl; slot 1, for example, relabels rows 3 and 4.
		G.RM -= 80;
		JsPlayer Ps = P;
		JsPlayerR PRs = PR;
		JsPlayerSub P2s = P2;
		Ps.Id = sl;
		P2s.Id = sl;
		PRs.Id = sl;
		JsDataManager.SaveScene (Ps);
		JsDataManager.SaveSceneR (PRs);
		JsDataManager.SaveSceneSub (P2s);
		JsDataManager.SetGlobalInfo (G);


		int i = sl * 3;
		yield return null;
		Name[i++].text = "記憶 " + Ps.Id + "　@" + PRs.HandleName;
		yield return null;
		string[] date = JsDataManager.CalcDate (PRs.Day);
		Name[i].text = date[0] + "/" + date[1] + "　部屋";
		yield return null;
		while (!Input.GetMouseButtonDown (0))
			yield return null;
		// Restores the Ids to the slot in use after the click.
		P.Id = P2.Id = PR.Id = G.UsingSlot;
		StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG>().SubCancel ());
		Destroy (gameObject, 0.45f); 
	}
	public virtual void ButtonOn(int i, bool on){
		// Enables or disables the Button on the label's parent and dims the label to match.
		But [i].transform.parent.GetComponent<Button> ().interactable = on;
		if(on)But [i].color = Color.white;
		else But [i].color = new Color (0.2f,0.2f,0.2f,0.2f);
	}

}
