using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class AGuideMG : MonoBehaviour {

	public Abutton A;

	public PanelCtrl PN;
	public SentenceCtrl SEN;
	public GraphicCtrl GrCt;
	public Image backGround;

	public bool choiceEnd= false;
	public bool TO = false;
	public int choice;
	public bool FLG = false;

	public SENobj[] TEX;

	/// <summary>
	/// If the guide was finished before, it goes straight to End. Otherwise it waits 0.4 s and runs
	/// the script.
	/// </summary>
	public virtual IEnumerator Init(PlayerCtrl js)
	{
		if(JsDataManager.LoadGlobalInfo().GuideEnd)
			StartCoroutine(End());
		else{
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(Run());
		}
	}

	public virtual void Update()
	{
		// Pressing A skips the guide at any time.
		if(Input.GetKeyDown(KeyCode.A))
			StartCoroutine(End());
	}

	/// <summary>
	/// Each step stacks TEX[n] and waits at least 1 s, then until SEN.isEnd. Sent's second argument
	/// is the text's y position.
	/// </summary>
	public virtual IEnumerator Run()
	{
		SEN.textColor[0] = Color.grey;

		Sent(0,240);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;
		Sent(1,190);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd){
			// A click clears the second text early.
			if(Input.GetMouseButtonDown(0))
				SEN.AllClear(true);
			yield return null;
		}
		SEN.textColor[0] = new Color(0.2f,0.2f,0.2f);
		float value = 0.5f;
		StartCoroutine(GrCt.Lerp(new Color(value,value,value),0,1.4f));
		Sent(2,160);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;
		SEN.textColor[0] = new Color(1,1,1);
		StartCoroutine(GrCt.Lerp(new Color(0,0,0),0,1.4f));
		yield return new WaitForSeconds(0.2f);
		GameObject obj = GameObject.FindWithTag("Player");
		PlayerCtrl P = obj.GetComponent<PlayerCtrl>();
		P.senTouchImg.enabled = true;
		Sent(3,-60);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;

		Sent(4,140);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;

		StartCoroutine(P.Init());
		P.senTouchImg.enabled = true;
		Sent(5,-20);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;

		yield return new WaitForSeconds(0.6F);
		A.ArrowSet(new [] {false,true,true,true,true},0);
		A.Aset(true);
		Sent(6,60);
		Choice(new [] {"わかった","こう？" },0,false,false);

		yield return new WaitForSeconds(1);
		while(!choiceEnd)yield return null;
		SEN.AllClear(true);
		yield return new WaitForSeconds(0.4f);
		while(SEN.repeat)yield return null;
		yield return new WaitForSeconds(0.6f);

		Sent(7,60);
		Choice(new [] {"なるほど","こう...？" },1,false,false);

		yield return new WaitForSeconds(1);
		while(!choiceEnd)yield return null;
		SEN.AllClear(true);
		yield return new WaitForSeconds(0.6f);
		Sent(8,240);
		// Both labels are empty, so both options are inactive. cen raises repeatMax to 5.
		Choice(new [] {"","" },0,true,false);
		yield return new WaitForSeconds(0.5f);
		while(!choiceEnd)yield return null;
		Debug.Log("ItemGuideEnd");
		SEN.AllClear(true);
		yield return new WaitForSeconds(1);

		Sent(9,240);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;

		FLG = true;
		Sent(10,140);
		Choice(new [] {"あなたは誰？","あるんでしょ？" },0.5f,false,false);
		while(!choiceEnd)yield return null;
		// After clearing, wait for the repeat to start and then to end before answering.
		SEN.AllClear(true);
		while(!SEN.repeat)yield return null;
		while(SEN.repeat)yield return null;
		yield return new WaitForSeconds(0.5f);
		// Option 1 shows TEX[12]. Any other answer shows TEX[11].
		if(choice == 1)
		{
			Debug.Log("1");
			Sent(12,90);
		}
		else {
			Sent(11,90);
			Debug.Log("0");
		}
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;

		Sent(13,320);
		yield return new WaitForSeconds(1);
		while(!SEN.isEnd)yield return null;

		Sent(14,320);
		yield return new WaitForSeconds(1);
		// While the last line runs, any button state other than off clears it.
		while(!SEN.isEnd){
			yield return null;
			if(A.state != Astate.off)SEN.AllClear(true);
		}
		obj = Instantiate(Resources.Load("Effect/WhiteOut")) as GameObject;
		WhiteOut js = obj.GetComponent<WhiteOut>();
		js.Run(4);
		js.inTime = 1.8F;
		js.wait = 0.4F;
		yield return new WaitForSeconds(2);

		Sent(15,0);
		yield return new WaitForSeconds(3);

		StartCoroutine(End());
	}

	/// <summary>
	/// Marks the guide done, sets MG to 2, saves both records and loads scene index 2. Init and the
	/// A key also run this.
	/// </summary>
	public virtual IEnumerator End()
	{
		PlayerCtrl P = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		P.P2.MG = 2;

		JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
		G.GuideEnd = true;

		JsDataManager.SaveSceneSub(P.P2);
		JsDataManager.SetGlobalInfo(G);
		yield return new WaitForSeconds(0.5F);
		SceneManager.LoadScene(2);
	}

	/// <summary>
	/// Resets choiceEnd so the next wait for a choice does not see the previous answer.
	/// </summary>
	public virtual void Sent(int l,float y)
	{
		Debug.Log(l);
		choiceEnd = false;
		SEN.ChangeY(y);
		SEN.Stack(TEX[l]);
	}

	public virtual void Choice(string[] str,float sec,bool cen,bool ud)
	{
		CHOobj cho = new CHOobj();
		// repeatMax sizes PNrepeatStr, but only the first two entries are filled.
		int repeatMax = 2;
		if(cen)repeatMax = 5;
		cho.PNstr = str;
		cho.PNsec = new float[] {sec,sec};
		cho.PNactive = new bool[] {true,true};
		cho.PNrepeatStr = new string[repeatMax];
		cho.updown = new bool [] {ud,ud};
		for(int i = 0;i < 2;i++)
		{
			// An empty label makes that option inactive. str needs at least two entries.
			cho.PNactive[i] = cho.PNstr[i] != "";
			cho.PNrepeatStr[i] = "「" + str[i] + "」";
		}
		StartCoroutine(SEN.StackCho(cho));

	}
}
