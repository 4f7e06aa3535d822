/*
 * Sets up and runs a two-way choice event. Start only logs configuration errors. Run fixes up the
 * sentence timings and option labels and decides which of the two options are active. It then
 * waits until the SentenceCtrl on the TextLayer-tagged object reports isEnd, stacks the sentence
 * and starts the choice coroutine. Result takes the picked index, applies any parameter change
 * through PlayerCtrl.EmoResult, and then activates the matching Choice entry and sends it Run.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
[System.Serializable]
public class E_Choice : MonoBehaviour {
	public SENobj sen;
	public CHOobj cho;
	public int[] paraChange;
	public bool randomEvent;
	public RectTransform[] Choice;
	public virtual void Start () {
		if(!sen.choice)Debug.LogError("Wrong Object: ["+transform.root.gameObject.name+" ] > "+transform.parent.gameObject.name);
		else if(cho.PNstr.Length==0)Debug.LogError("No PNstr: ["+transform.root.gameObject.name+" ] > "+transform.parent.gameObject.name);
		if(sen.keepPara>30)Debug.LogError("Too Big keepPara!!["+transform.root.gameObject.name+" ] > "+transform.parent.gameObject.name);
		foreach(int up in paraChange)if(up>30)Debug.LogError("Too Big choiPara!!["+transform.root.gameObject.name+" ] > "+transform.parent.gameObject.name);
	}
	public virtual IEnumerator Run(){
		SendMessage("ChangeText",SendMessageOptions.DontRequireReceiver);
		// Includes inactive children and this object's own RectTransform if it has one; Result
		// indexes this same array, so Run must come first.
		Choice = transform.GetComponentsInChildren<RectTransform>(true);
		yield return null;
		// Pads sec to one entry per text line: the first keeps sec[0], the middle ones take the
		// old last value, and the last takes it too or 0. E.g. sec {1,2} with four lines gives
		// {1,2,2,2}, or {1,2,2,0} when not auto and Choice has at most two entries.
		if(sen.sec.Length<sen.tex.Length){
			float[] sec = new float[]{sen.sec[0],sen.sec[sen.sec.Length-1]};
			sen.sec = new float[sen.tex.Length];
			sen.sec[0]=sec[0];
			for(int i=1;i<sen.sec.Length-1;i++)sen.sec[i]=sec[1];
			if(sen.auto||Choice.Length > 2)sen.sec[sen.sec.Length-1]=sec[1];
			else sen.sec[sen.sec.Length-1]=0;
		}
		bool[] flg = new bool[]{true,true};
		// Repeat strings are built only when none were set, wrapping each label in brackets unless
		// sentType is 2.
		if(cho.PNrepeatStr.Length==0){
			string[] str = new string[]{"「","」"};
			if(sen.sentType==2)str = new string[]{string.Empty,string.Empty};
			cho.PNrepeatStr = new string[2];
			cho.PNrepeatStr[0]=str[0]+cho.PNstr[0]+str[1];
			cho.PNrepeatStr[1]=str[0]+cho.PNstr[1]+str[1];
		}
		// This zeroing applies even when sec was not padded.
		if(Choice.Length <= 2)sen.sec[sen.tex.Length-1] = 0;
		for(int i = 0; i < 2; i++){
			// An empty label disables the option; otherwise an E_Condition on the matching Choice
			// entry, if present, decides.
			if(cho.PNstr[i]==string.Empty)flg[i]=false;
			else{
				E_Condition cond = Choice[i].GetComponent<E_Condition>();
				if(cond != null){
					flg[i] = cond.Condition(0);
				}
			}
		}
		cho.PNactive = flg;
		if(cho.PNsec.Length==0)cho.PNsec = new float[]{0.3f,0.3f};
		SentenceCtrl js=GameObject.FindWithTag("TextLayer").GetComponent<SentenceCtrl>();
		while(!js.isEnd)yield return null;
		js.Stack(sen);
		StartCoroutine(js.StackCho(cho));
	}
	public virtual void Result(int i){
		PlayerCtrl P=GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		// Random events overwrite paraChange with SceneSub[2] and SceneSub[3] on every call.
		if(randomEvent)paraChange = new int[]{P.P.SceneSub[2],P.P.SceneSub[3]};
		// Only indices 0 and 1 with a matching entry change a parameter; the chosen entry is
		// activated either way.
		if(paraChange.Length>i&&i<2){
			Debug.Log("EmoResult");
			P.EmoResult(paraChange[i]);
		}else Debug.Log("No EmoResult!!");
		Choice[i].gameObject.SetActive(true);
		Choice[i].SendMessage("Run");
	}
	public virtual void Tchange(string[] T){
		for(int i=0;i<sen.tex.Length;i++)sen.tex[i] = sen.tex[i].Replace(T[0],T[1]);
		for(int i=0;i<cho.PNrepeatStr.Length;i++)cho.PNrepeatStr[i] = cho.PNrepeatStr[i].Replace(T[0],T[1]);
	}
	public virtual void ShopMessage(string str){sen.tex = new string[]{str};}
	public virtual void Main() {}
}
