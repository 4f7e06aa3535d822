/*
 * Runs an in-game mail inbox. Start takes the player records from the manager tagged "MG", lists
 * the received messages, plays a timed login text and then draws the first page. Picking a row
 * slides the panel over and shows that message; a reply needs two clicks on the same option. A
 * committed reply writes flags to PR, may deliver a follow-up message and saves. The shared action
 * flag blocks paging, back, reply and close input while a slide or reply animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
	
[System.Serializable]
public class R_MessageSubMG : MonoBehaviour
{
	public JsPlayer P;
	public JsPlayerR PR;
	public JsGlobalInfo G;
		
	//---------共通---------
	public Text[] Reply;
	public Button[] RepBut;
	public Text Nummy;
	public Text back;
	public ScrollPanel scroll;
	
	public Text IsRead;
	public Text[] L_r;
	public Text[] L_d;
	public Text[] L_f;
	public Text Dt;
	public Text Fr;
	
	public int page;
	public Button[] pageArrow;
	public int leng;
	public int pageMax;
	
	public Text Header;
	public Text Body;
	
	public int day;
	/// <summary>
	/// Copied from PR.TL in Start.
	/// </summary>
	public int TL; //チュートリアルフラグ
	
	/// <summary>
	/// Indices into PR.MessageReceived for messages already received, in ascending id order; all
	/// paging and row indices go through this list.
	/// </summary>
	public List<int> list = new List<int>();
	
	public EmailList Emails;
	public Email mail;
	
	/// <summary>
	/// True while a slide or reply animation runs; input handlers return early while it is set.
	/// </summary>
	public bool message;
	public bool action;
	public bool drag;

	/// <summary>
	/// Reply option picked by the first click, or -1 when none is picked yet.
	/// </summary>
	public int replyChoice;
	public int mailId;
	
	public Button X;
		
	public IEnumerator Start()
	{
		var js = GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
		//システムデータ読み込み
		P = js.P;
		PR = js.PR;
		G = js.G;
		//セーブデータ読み込み
		PR.WorkFlg[0] = false;
        PR.WorkFlg[1] = false;
		// Current game day, later compared against each message's reply deadline.
		day = PR.Day; //現在日時の読み込み
		TL = PR.TL;
		
		leng = L_f.Length; //1ページの表示件数
		
		list.Clear();
		// A MessageReceived value above zero is the day the message arrived; zero means it has not
		// arrived.
		for (int i=0;i<PR.MessageReceived.Length;i++) {
			if (PR.MessageReceived[i]>0) list.Add(i);
		}
		// Integer division gives the last page index: 7 messages with 5 rows gives (7-1)/5 = 1, so
		// two pages. With no messages and more than one row it is 0, since C# division truncates
		// toward zero.
		pageMax = (list.Count - 1) / leng;
		//ページ(今見ているページ)
		page = 0;//現在見ているページ
		
		float t = 0;
		// The first wait lasts between 0.5 and 1.5 seconds, and a dot is added about every 0.3
		// seconds.
		float _d = Random.value+0.5f;
		float _t = 0;
	
		//Email
		var obj = Instantiate(Resources.Load("DataList/Reality/EmailList")) as GameObject;
		Emails = obj.GetComponent<EmailList>();
	
		//Nummyアップデート
		Nummy.text = "Nummy自動入力中";
		while(t<_d){
			t+=Time.deltaTime;
			_t+=Time.deltaTime;
			if(_t>0.3f){
				Nummy.text += ".";
				_t=0;
			}
			yield return null;
		}
		t = 0;
		_t = 0;
		_d = Random.value+0.8f;
		Nummy.text = "Nummy解析中";
		while(t<_d){
			t+=Time.deltaTime;
			_t+=Time.deltaTime;
			if(_t>0.3f){
				Nummy.text += ".";
				_t = 0;
			}
			yield return null;
		}
		
		
			Nummy.text = "ログインしました。";
			X.interactable = true;
			Dt.text = "Date"; //日付
			Fr.text = "From"; //送信者
			
		DrawList();
		
		yield return new WaitForSeconds(0.5f);
		Nummy.text = PR.HandleName+"のInBox";
	}

	public void DrawList()
	{
		//ページインデックス、返答、読んだかどうかによって表示変更して並び替えする
		int _index = leng*page;
		for(int i=0;i<leng;i++) {
			L_r[i].text = "";
			L_d[i].text = "";
			L_f[i].text = "";
			if(_index+i>=list.Count) continue;
			int id = list[_index+i];
			Email mail = Emails.Id[id];
			string[] date = new string[2];
			if (!PR.MessageIsRead[id]) {
				L_r[i].text = "未読";
			} else {
				L_r[i].text = "";
			}
			int day = PR.MessageReceived[id];
			date = JsDataManager.CalcDate(day);
			L_d[i].text = date[0]+"/"+date[1];
			date = GetName((int)mail.From);
			L_f[i].text = date[0];
		}
		// Index 1 is the arrow disabled on the first page and index 0 the one disabled on the
		// last, so a single page disables both.
		bool[] ba = {true, true};
		if(page==0) ba[1] = false;
		if(page==pageMax) ba[0] = false;
		for (int i=0;i<2;i++) ButtonOn(i, ba[i]);
	}

	public void Pagenate(bool next)
	{
		if (action) return;
		// No bounds check here; DrawList disables the arrow that would leave the range.
		if (next) page++;
		else page--;
		DrawList();
	}
	
	public void ButtonOn(int id, bool on)
	{
		pageArrow[id].interactable = on;
		var txt = pageArrow[id].GetComponentInChildren<Text>();
		// Alpha 1 shows the arrow label and 0 hides it, matching interactable.
		if (on){
			int _i = 1;
			var color = txt.color;
			color.a = _i;
			txt.color = color;
		}else{
			int _i = 0;
			var color = txt.color;
			color.a = _i;
			txt.color = color;
		}
	}

	public void DrawMessage(int i)
	{
		// The row index is relative to the page, so the page offset is added before looking up the
		// message id.
		mailId = list[i+page*leng];
		replyChoice = -1;
		mail = Emails.Id[mailId];
		int day = PR.MessageReceived[mailId];
		string[] date = JsDataManager.CalcDate(day);
		Header.text = date[0]+"/"+date[1]+"\n";
		string[] fname = GetName((int)mail.From);
		Header.text += fname[0]+"\n";
		// fname[1] is the sender's substitution text, which replaces every $P in the title and
		// body.
		fname[0] = mail.Title;
		fname[0] = fname[0].Replace("$P" , fname[1]);
		Header.text += fname[0];
		fname[0] = mail.Body;
		fname[0] = fname[0].Replace("$P" , fname[1]);
		fname[0] = fname[0].Replace("¥n" ,"\n");
		Body.text = fname[0];
		PR.MessageIsRead[mailId] = true;
		
		// MessageIsReplyed holds -1 for no reply or the index of the reply sent.
		if(PR.MessageIsReplyed[mailId]!=-1){
			//返信済み
			Reply[0].text = "＞＞ "+ mail.Reply[PR.MessageIsReplyed[mailId]];
		  	Reply[0].color = new Color(0.5f,0.5f,1,1); //blue
			Reply[1].text = "返信済み、だ....";
		  	Reply[1].color = new Color(1,0.8f,0,1); //yellow
			
		}else if(mail.Reply.Length!=0){
			// A message can be answered through its received day plus ReplyableDay: received on
			// day 10 with 3 allowed days, it can be answered through day 13.
			if((day+mail.ReplyableDay)>=this.day){
				//返信フラグが存在し、返信期間内である
				for(int j=0;j<mail.Reply.Length;j++){
					if(mail.Reply[j]=="") continue; //メッセージないとき
					Reply[j].color = Color.white;
					Reply[j].text = mail.Reply[j];
					ReplyButton(j, true);
				}
			}else{
				//期間外
				Reply[0].text = "今さら返信してもね...";
			  	Reply[0].color = new Color(1,0.8f,0,1); //yellow
			}
		}
	}
	
	public void Chosen(int i)
	{
		if(page*leng+i<list.Count){
			action = true;
			// Trans clears action when the slide ends, so input stays blocked for about 0.4
			// seconds.
			StartCoroutine(Trans(true));
			DrawMessage(i);
		}
	}

	public void ReplyChosen(int i)=>StartCoroutine(ReplySub(i));	
	public IEnumerator ReplySub(int i)
	{
		if (action) yield break;
		//不返信ボタン
		if(i==1-replyChoice){
			var color = Reply[1-i].color;
			color.a = 0.8f;
			Reply[1-i].color = color;
			color = RepBut[1-i].GetComponent<Image>().color;
			color.a = 0.5f;
			RepBut[1-i].GetComponent<Image>().color = color;
		}
		//返信ボタン
		if(i==replyChoice){
			action = true;
			//返信済みフラグを立てる
			var color = RepBut[i].GetComponent<Image>().color;
			color.a = 1;
			RepBut[i].GetComponent<Image>().color = color;
			ReplyButton(1-i, false);
			PR.MessageIsReplyed[mailId] = i;
			if(mail.ReplyChainTo.Length!=0){
			  // ReplyChainTo holds an offset from the current id. The follow-up message is marked
			  // received today and its flag in RealityDramaFlg is set.
			  int nextMail = mailId + mail.ReplyChainTo[i];
				PR.MessageReceived[nextMail] = day;
				PR.RealityDramaFlg[Emails.Id[nextMail].StandFlg] = true;
				PR.WorkFlg[1] = true;
			}
			JsDataManager.SaveSceneR(PR);
			yield return StartCoroutine(FIO.Tex(Reply[1-i], false, 0.5f));
			ReplyButton(i, false);
			// Cleared before Close, which returns early while action is set.
			action = false;
			Close();
		}else{
            //返答の選択
            replyChoice = i;
			var color = Reply[i].color;
			color.a = 1;
			Reply[i].color = color;
			color = RepBut[i].GetComponent<Image>().color;
			color.a = 0.8f;
			RepBut[i].GetComponent<Image>().color = color;
		}
	}

	public void ReplyButton(int i, bool on)
	{
		RepBut[i].interactable = on;
		if(on){
			var color = Reply[i].color;
			color.a = 0.8f;
			Reply[i].color = color;
			color = RepBut[i].GetComponent<Image>().color;
			color.a = 0.5f;
			RepBut[i].GetComponent<Image>().color = color;
		}else{
			var color = Reply[i].color;
			color.a = 0;
			Reply[i].color = color;
			color = RepBut[i].GetComponent<Image>().color;
			color.a = 0;
			RepBut[i].GetComponent<Image>().color = color;
		}
	}

	public void Back()
	{
		if (action) return;
		action = true;
		StartCoroutine(BackSub());
	}
	public IEnumerator BackSub()
	{
		for (int i=0;i<2;i++) ReplyButton(i, false);
		yield return StartCoroutine(Trans(false));
		DrawList();
	}
	
	
	/// <summary>
	/// Moves the panel from x 0 to -500 when opening, or back when closing, over 0.4 seconds.
	/// Opening also disables both page arrows.
	/// </summary>
	public IEnumerator Trans(bool open)
	{
		if(open) for (int i=0;i<2;i++) ButtonOn(i, false);
		float t = 0;
		RectTransform rect = scroll.GetComponent<RectTransform>();
		while (t<1)
		{
			t = Mathf.Min(1, t + Time.deltaTime/0.4f);
			if (open)
			{
				rect.anchoredPosition = 
				  new Vector2(-500*t, rect.anchoredPosition.y);
			}
			else
			{
				rect.anchoredPosition = 
				  new Vector2(-500+500*t, rect.anchoredPosition.y);
			}
			yield return null;
		}
	
		back.enabled = open;
		action = false;
	}
	
	public void Close()    
	{
		if (action) return;
		action = true;
		Destroy(Emails.gameObject);
		StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());
		// This object is removed 0.45 seconds later, while the panel's grandparent is destroyed at
		// once.
		Destroy(gameObject, 0.45f);
		Destroy(scroll.transform.parent.parent.gameObject);
	}
	
	/// <summary>
	/// Returns the sender's display name and the text that replaces $P. Ids not listed leave both
	/// entries null.
	/// </summary>
	public string[] GetName(int id)
	{
		string[] name = new string[2];
		switch (id) {
			case 0://主人公
				name[0] = "嵐山 隆雪";
				name[1] = G.GetName(PlayerName.first);
				break;
			case 1://母親
				name[0] = "飛奈見 三千果";
				name[1] = G.GetName(PlayerName.family);
				break;
			case 2://妹
				name[0] = G.FamilyName + " 麻";
				name[1] = G.GetName(PlayerName.first2);
				break;
			case 3:
				name[0] = "母親";
				name[1] = G.GetName(PlayerName.first);
				break;
			case 4:
				name[0] = "父親";
				name[1] = G.GetName(PlayerName.first);
				break;
			case 5://ポエマー加藤
				name[0] = "ポエマー加藤";
				name[1] = G.GetName(PlayerName.family1);
				break;
			case 6://AYK
				name[0] = "<color=yellow>(undefined)</color>";
				name[1] = G.GetName(PlayerName.family);
				break;
			case 7://T4W
				name[0] = "<color=yellow>take4wish</color>";
				name[1] = G.GetName(PlayerName.family);
				break;	
			case 8://タケシ
				name[0] = "タケシ";
				name[1] = G.GetName(PlayerName.family);
				break;	
			default:
				break;
		}
		return name;
	}
	
	public void Main()
	{
		
	}
}
