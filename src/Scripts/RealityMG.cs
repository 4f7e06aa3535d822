/*
 * Shows the wake-up screen between play sessions and sets up what the next scene needs. Start
 * loads the saved player records and picks the text to show from the layer, the MG value and
 * DeadText. Draw then fades the text and images in and out, waiting for a click each time. After
 * that the day counters advance and a scheduled drama is checked for; if none fires, mail, shop
 * and food state are prepared instead. NextScene saves all three records and picks the next scene,
 * and Start must stop yielding right after calling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

[Serializable()]
public class RealityMG : MonoBehaviour {
//----インターフェイス

	public Text Title;
	public Image ImgBack;
	public Image[] Img;
	/// <summary>
	/// One row per layer, chosen by ly in ClearText, which reads five entries into text[0] to
	/// text[4].
	/// </summary>
	private string[][] ClearStr = new string[][]{
		new string[]{"あれ？","いつの間にか、いつものように","意識が曖昧になっていた","夢の中で人を探す？","そんなの夢物語じゃないの...？"},
		new string[]{"５年前の夢...","懐かしいような","もう自分の事じゃないような","隆さん...","夢の中にいるの？"},
		new string[]{"「また明日」、か...","毎晩少しずつ過去を辿りながら","一日ずつ未来に進んでいく","どこまでさかのぼればいいんだろう","隆さんに会いたい"},
		new string[]{"Ly3","1","2","3","4"},
		new string[]{"Ly4","1","2","3","4"},
		new string[]{"Ly5","1","2","3","4"}
	};
	/// <summary>
	/// Only row 0 is used, and its length sets how many text lines are filled.
	/// </summary>
	private string[][] NoMSXstr = new string[][]{
		new string[]{"ネット巡回してから寝た","夢を見たような気がする","何か懐かしい人が出てきた","けれど、すぐに忘れてしまった"},
		new string[]{""}
	};
	/// <summary>
	/// Row 0 fills text[0] to text[4] after an EVENT pass.
	/// </summary>
	private string[][] AfterStr = new string[][]{
		new string[]{"あー、眠い","帰ったら寝ようっと","","",""},
		new string[]{"","","","",""},
		new string[]{"","","","",""}
	};
	/// <summary>
	/// RandomOne.Str picks one line from this list for the reality-side report.
	/// </summary>
	private string[] Comment = new string[]{
		"清楚系の若い女性客が多かった。",
		"今日は珍しく中年男性が足を止めた。",
		"まばらな客足の合間に北風が押し寄せ呪詛を吐いた。",
		"挙動不審な若い男が来た。",
		"兄妹らしき少年と少女が来た。",
		"ローブをまとった老婆が来た。",
		"外人さんが来た。呪いは世界共通言語か...",
		"インド人が来てカレー臭を残して行った。",
		"客のいない長い長い時間に無の境地になった。",
		"帰る間際の客にゴネられて安く売ってしまった。",
		"今日は老若男女まんべんなく来た。",
		"子連れの母親が来て、オマケに毛糸の靴下をあげた。",
		"JKの集団に囲まれて怖かった...",
		"不倫カップルらしき男女が来た。",
		"人気のゆるキャラが来た。思ったより低い声だった。",
		"黒幕っぽい人が商品に難癖付けていった。",
		"ヒーローっぽい人が買うか悩んでいた。",
		"プロっぽい人が来た。凍てつく眼光だった。",
		"白い大きな犬を連れた少年が来た。",
		"赤いずきんの少女が来た。",
		"逆にマッチの押し売りをされた。",
		"酔っ払いに絡まれたので高く売りつけたった。",
		"元ヒーローっぽい人に自慢話を聞かされた。",
		"猫が闇からのっそり現れ、冷めた目で眺めていった。",
		"野犬に吠えられた。...相手してほしかったのか？",
		"客足のない間に黒猫がそっと寄り添ってきた。",
		"白装束の男性が来て一言も発さずに買っていった。",
		"今日はなぜか行列。何かあったのか？",
		"怪しいヒゲオヤジに謎のスカウトをされた。",
		"ウェーイになりきれなかった人に人生相談を受けた。",
		"OLっぽい女性に手相を見ろと早口に迫られた。",
		"家出少女が来たので焼き芋を買って渡した。",
		"イケイケのお兄さんにラブ＆ピースを説かれた。",
		"コワモテのお兄さんが来た。やたら丁寧な口調だった。"
	};

	/// <summary>
	/// Read in CheckEvent as triples of day, RealityDramaFlg index and DramaId, matched against
	/// PR.Day; for example {2,0,1} starts drama 1 on day 2 if flag 0 is set.
	/// </summary>
	private int[] DramaList = new int[]{ 0,0,0  ,2,0,1 };
	/// <summary>
	/// Same triple layout, matched against TL_Day when TL is 0: {30,2,2} starts drama 2 on TL_Day
	/// 30 if flag 2 is set.
	/// </summary>
	private int[] DramaList0 = new int[]{ 30,2,2 };
	private int[] DramaList1 = new int[]{ 10,2,2 };

//----終わり

	public Text[] date;
	public Text[] text;
	public JsPlayer P;
	public JsPlayerSub P2;
	public JsPlayerR PR;
	/// <summary>
	/// Copied from P2.Layer at start; ClearText raises P2.Layer but leaves ly at the old value, so
	/// the text row and TL choice use the pre-clear layer.
	/// </summary>
	public int ly; //プレイヤーのレイヤー

//----小部屋からの通信。最初

	public IEnumerator Start() {
		// Removes the whole root of an effect object left over from the previous scene.
		GameObject EFF = GameObject.FindWithTag("EffectLayer");
		if(EFF){ Destroy( EFF.transform.root.gameObject ); }
		
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(G.UsingSlot);
		PR = JsDataManager.LoadPlayerR(G.UsingSlot);
		P2 = JsDataManager.LoadPlayerSub(G.UsingSlot);
		JsGlobalR G2 = JsDataManager.LoadGlobalR();
		bool noEvent=false;
		bool noDraw=false;
		
		// At layer 0 DeadText is forced to CLEAR, unless MG is 8, which goes straight on to the
		// event scene.
		ly = P2.Layer;
		if(ly==0){
			if(P2.MG==8){ //通信送信元はMGでなくイベント
				NextScene(true);
				yield break; //NextScene使ったらyield breakする
			}
			PR.DeadText = "CLEAR";
		}
		Debug.Log("Reality_Ly:"+ly+" MG:"+P2.MG+"Tex:"+PR.DeadText);


		// MG below 6 takes the branch that calls ParameterUpText with real set to false; otherwise
		// DeadText is read as a reality-side status.
		if(P2.MG<6){ //事前テキストの位置
//①ゲーム中一回フラグを取る。墜落死以外。.P2.MG<6→取る条件
			for(int i=0;i<99;i++){ //経験を保存する
				if(P2.KeepWordTemp[i]!=0){
					G2.KeepWord[ P2.KeepWordTemp[i] ] = 1;
				}
			}
			JsDataManager.SetGlobalR(G2);
			

//②ドラマの終了状況を更新
			int[] endFlg = P2.GetDramaEnd(ly);
			// Dramas in state 3 are set to 1 for this layer.
			for(int i=0;i<endFlg.Length;i++){ //処理開始ドラマ→終了済み
				if(endFlg[i]==3){ P2.SetDramaEnd(ly,i,1); }
			}
		
		
//③死亡に至ったか否かで条件変え
			switch( PR.DeadText ){
				case "CLEAR":
					ClearText();
					break;
				case "END":
					noEvent = true;
					break;
				default:
					// Started without waiting; the non-real branch never yields, so its text is
					// written before Draw begins.
					StartCoroutine( ParameterUpText(false) );
					break;
			}
		}
		else{
			switch( PR.DeadText ){ //事前テキストは未確定な部分があるため通信開始直後からフラグで
				// Start resets DeadText to "r" at the end of every run, so seeing it here leaves
				// at once, with no drawing and no day advance.
				case "r": //直前のイベントが通らなかった
					NextScene(false);
					yield break;
				case "EVENT":
					noEvent = true;
					for(int i=0;i<5;i++){ text[i].text = AfterStr[0][i]; }
					break;
				case "NoMSX":
					for(int i=0;i<NoMSXstr[0].Length;i++){ text[i].text = NoMSXstr[0][i]; }
					break;
				default:
					StartCoroutine( ParameterUpText(true) );
					break;
			}
		}
		// Both counters move once per completed pass; NextScene ends the game when Day reaches 40.
		PR.Day = PR.Day +1;
		PR.TL_Day = PR.TL_Day+1;

		
		// Start waits for the whole of Draw, including both clicks, before checking for events.
		if(!noDraw){ yield return StartCoroutine(Draw()); }


		

//イベントカレンダー先読み処理

		bool ev = false;
		// Layers 1–2 set TL 0 and layers 3–4 set TL 1; any other layer keeps the stored TL. TL 1
		// makes NextScene load PreTitle.
		switch(ly){
			case 1:
			case 2:
				PR.TL=0; //TLは表層世界で0 深層世界で1
				break;
			case 3:
			case 4:
				PR.TL=1;
				break;
		}
		if(!noEvent){
			ev = CheckEvent();
		}
		
		if(ev){
			// MG 8 marks that an event was chosen; a later Start at layer 0 with MG 8 goes
			// straight to NextScene(true).
			P2.MG=8;
			P.EventState=0;P.EventTimeline=0; //イベントが始まると直接状態をいじられるので、一応リセット処理
		}
		else{
			P2.MG=6;
			for(int i=0;i<4;i++){ P.SceneSub[i]=0; }
		
			
			
//商品メール先読み
			GameObject obj = Instantiate(Resources.Load("DataList/Reality/EmailList")) as GameObject;
			EmailList ML = obj.GetComponent<EmailList>();
			PR.WorkFlg[0] = false;
			for(int i=0;i<ML.Id.Length;i++){
				Email mail = ML.Id[i];
				// A mail arrives on its timeline day, or on the global Day when its TL is -1;
				// either way its receive flag must be set and its negative flag clear.
				if( (PR.TL==mail.TL && PR.TL_Day==mail.Day && PR.RealityDramaFlg[mail.ReceiveFlg] && !PR.RealityDramaFlg[mail.NegativeFlg]) ||
					(mail.TL==-1 && PR.Day==mail.Day && PR.RealityDramaFlg[mail.ReceiveFlg] && !PR.RealityDramaFlg[mail.NegativeFlg]) ){
					PR.MessageReceived[i] = PR.Day;
					PR.WorkFlg[0] = true;
				}
			}
		
		
//店先読み
			P.SceneSub[3] = -1;
			// The base gain is 2.5 to 3.5, multiplied by 1.2 for each owned item: 3.0 with two
			// items gives 4.32, and the sum with Motivation is truncated.
			float motirecover=2.5f;
			motirecover += UnityEngine.Random.value;
			for(int i=0,motioff=PR.ShopItem3_Nui.Length;i<motioff;i++){
				if(PR.ShopItem3_Nui[i]){ motirecover*=1.2f; }
			}
			PR.Motivation = (int)(PR.Motivation+motirecover);
			// Random.Range with ints excludes the top value, giving 0 to 3; ParameterUpText later
			// uses SceneSub entries as indexes into the magic item list.
			P.SceneSub[0] = UnityEngine.Random.Range(0,4);
			
			int foodLV=0;
			// With no money, foodLV stays 0 and FoodSet is skipped. Money of 100 gives level 3 and
			// costs 3 to 5.
			switch(PR.Money){
				case 0:
					break;
				default:
					if(PR.Money>150){ foodLV=4; PR.Money-=UnityEngine.Random.Range(5,9); }
					else if(PR.Money>80){ foodLV=3; PR.Money-=UnityEngine.Random.Range(3,6); }
					else if(PR.Money>20){ foodLV=2; PR.Money-=UnityEngine.Random.Range(2,4); }
					else{ foodLV=1; PR.Money=Mathf.Max(0,PR.Money-1); }
					FoodSet(foodLV);
					break;
			}
		}
		PR.DeadText = "r";
		
		NextScene(ev);

			
	}
	
	
	public void NextScene(bool ev){
		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneR(PR);
		JsDataManager.SaveSceneSub(P2);

		// Reaching day 40 or timeline 1 takes priority over the event scene.
		if(PR.Day>=40 || PR.TL==1){
			SceneManager.LoadScene("PreTitle"); //ゲーム完結したらプレタイへ
		}
		else if(ev){
			SceneManager.LoadScene("R_Event");
		}
		else{
			SceneManager.LoadScene("R_Room");
		}
	}
	
	
	

	
	public void ClearText(){
		for(int i=0;i<5;i++){ text[i].text = ClearStr[ly][i]; }
		// Clearing a layer zeroes the accumulated base DT and MHP.
		PR.BaseDT=0;
		PR.BaseMHP=0; //神サポと加算効果消去
		P2.Layer = P2.Layer+1;
		if(ly==2){ PR.TL_Day=0; } //Ly5に上がるとき日数をTL2に合わせる
	}
	
	
	
	public virtual IEnumerator ParameterUpText(bool real){
		// The next free text row; the MHP line moves it to 2.
		int line = 1; //パラメータで増えた分余分に使うテキスト枠
		text[0].text = PR.DeadText; //起床ヘのセリフ
		
		if(!real){
			if(P.HP<=0){ text[1].text = "少しだけＭＨＰが上がった！"; PR.BaseMHP+=1; line=2; } //ヘロヘロになると体が強くなる
			// Both conditions write to the same row, so MHP can rise by 2 while only one line
			// shows.
			if(P.DreamTime<50){ text[1].text = "少しだけＭＨＰが上がった！"; PR.BaseMHP+=1; line=2; } //真夜中夢見悪くてヤバい
			// Gives the full step when DreamTime ran out and a quarter otherwise, then caps at
			// DTupMax for the layer.
			if(PR.BaseDT<AllLayerParameter.DTupMax[ly]){ //基礎DTが上限を超えない場合のみ上昇
				if(P.DreamTime<=0){ text[line].text = "夢時間が伸びた！"; PR.BaseDT+= AllLayerParameter.DTupValue[ly]; }
				else{ text[line].text = "少しだけ夢時間が伸びた！"; PR.BaseDT+= AllLayerParameter.DTupValue[ly]/4; }
				PR.BaseDT = Mathf.Min(PR.BaseDT,AllLayerParameter.DTupMax[ly]);
			}
			text[4].text = "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000....気がする。";
		}
		
		
		else{
			GameObject obj = Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
			ShopItemList List = obj.GetComponent<ShopItemList>();
			yield return null;
			yield return null;
			ShopItem[] list = List.GetCategory(BagCat.magic,false);
			
			for(int i=0;i<2;i++){
				// Work flags 0 and 1 each add a sold-out line naming the item picked by SceneSub
				// at the same index.
				if(PR.WorkFlg[i]){ text[line++].text = list[P.SceneSub[i]].Name+"が売り切れた。"; }
			}
			
			if(PR.WorkFlg[2]){ text[line++].text = "交渉が少し上手くなった。"; PR.BaseTalk+=0.2f; }
			
			
			// The random comment takes the next free row, and row 5 is always the closing line.
			text[line].text = RandomOne.Str(Comment);
			text[5].text = "世界は呪いで満ちている。";

			// Every work flag is cleared once reported.
			for(int i=0;i<PR.WorkFlg.Length;i++){
				PR.WorkFlg[i]=false;
			}
		}
	}

	
	


	

	public virtual IEnumerator Draw(){
		// Sprites come from an object tagged ImgCon, which is destroyed 2.5 s later; with exactly
		// two sprites they are placed at x -120 and 120.
		GameObject obj = GameObject.FindWithTag("ImgCon"); //取り敢えずここからImgも持ってきます
		if(obj){
			ImgContainer js = obj.GetComponent<ImgContainer>();
			for(int i=0;i<js.sps.Length;i++){
				Debug.Log( "ImgSet"+js.sps[i]+" as:"+i );
				Img[i].sprite = js.sps[i];
				Img[i].SetNativeSize();
				if(js.sps.Length==2){
					Img[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-120+i*240,UnityEngine.Random.Range(-10,10)); //Clear時ティンダロス画像
				}
			}
			Destroy(obj,2.5f);
		}
		float t=0;
		int le = text.Length;
		Color col;
		float c;
		// The fade-in lasts 1.4 s. The background dims from 1 to 0.34, particle alpha drops from 1
		// to 0.67, image alpha rises to 0.5, and the text becomes opaque grey at 0.66.
		while(t<1){
			t+= Time.deltaTime/1.4f;
			c = 1-t*0.66f;
			Camera.main.backgroundColor = new Color(c,c,c,1); //背景明るさ調整
			c += t*0.33f;
			ImgBack.color = new Color(ImgBack.color.r,ImgBack.color.g,ImgBack.color.b,c); //背景粒子変調
			
			for(int i=0;i<2;i++){
				Img[i].color = new Color(Img[i].color.r,Img[i].color.g,Img[i].color.b,t/2); //背景変調
			}
			col = new Color(t*0.66f, t*0.66f, t*0.66f, t);
			for(int i=0;i<le;i++){
				text[i].color = col;
			}
			
			yield return null;
		}
		// GetMouseButton is true while the button is held, so a press ends this wait at once.
		while(!Input.GetMouseButton(0)){
			yield return null;
		}
		string[] clock = JsDataManager.CalcDate(PR.Day);
		date[1].text = clock[0]+"/"+clock[1]+"  @"+PR.HandleName;

		yield return new WaitForSeconds(0.3f);
		
		t=0;
		// Reverses the fade: the background returns to 1, particle alpha falls from 0.66 to 0, the
		// text brightens while fading out, and the date rows darken to alpha 0.67.
		while(t<1){
			t+= Time.deltaTime/1.4f;
			c = 0.34f+t*0.66f;
			Camera.main.backgroundColor = new Color(c,c,c,1); //背景明るさ調整
			c = 1-c;
			ImgBack.color = new Color(ImgBack.color.r,ImgBack.color.g,ImgBack.color.b,c); //背景粒子変調フェードアウト
			
			for(int i=0;i<2;i++){
				Img[i].color = new Color(Img[i].color.r,Img[i].color.g,Img[i].color.b,1-t); //背景変調
			}
			
			col = new Color(0.66f+t*0.34f, 0.66f+t*0.34f, 0.66f+t*0.34f, 1-t);
			for(int i=0;i<le;i++){
				text[i].color = col;
			}
			for(int i=0;i<2;i++){
				date[i].color = new Color(1-t, 1-t, 1-t, t/1.5f);
			}
			
			yield return null;
		}
		while(!Input.GetMouseButton(0)){
			yield return null;
		}

	}
	
	
	
	/// <summary>
	/// DramaList is checked against Day first, then the timeline list against TL_Day, and the first
	/// match sets DramaId. If TL is neither 0 nor 1, DramaList is checked again against TL_Day.
	/// </summary>
	public virtual bool CheckEvent(){ //最後の戦闘へも、モブイベント発生条件の整備へも対応出来る。
		int[] L = null;

		L = DramaList;
		bool[] flg = PR.RealityDramaFlg;
		for(int i=0;i<L.Length;i+=3){
			if(PR.Day==L[i] && flg[L[i+1]]){
				P2.DramaId = L[i+2]; return true;
			}
		}
		
		switch(PR.TL){
			case 0:		L = DramaList0; break;
			case 1:		L = DramaList1; break;
		}
		for(int i=0;i<L.Length;i+=3){
			if(PR.TL_Day==L[i] && flg[L[i+1]]){
				P2.DramaId = L[i+2]; return true;
			}
		}

		return false;
	}
	
	
	
	/// <summary>
	/// LvItems holds how many foods each level has, and offset sums the lower levels so the pick
	/// lands in level lv's block; level 0 is never picked. Up to four foods are chosen, and the
	/// level always drops after level 4 and otherwise half the time. The adjacent random swaps then
	/// mix the order.
	/// </summary>
	public virtual void FoodSet(int lv){
		GameObject obj = Instantiate(Resources.Load("DataList/Reality/FoodList")) as GameObject;
		FoodList List = obj.GetComponent<FoodList>();
		int repeat=0;
		while(lv>0 && repeat<4){
			int offset=0;
			for(int i=0;i<lv;i++){
				offset+=List.LvItems[i];
			}
			PR.Food[repeat] = UnityEngine.Random.Range(offset,offset+List.LvItems[lv]);
			repeat++;
			if(lv==4 || UnityEngine.Random.value<0.5f){ lv--; }
		}
		for(int i=1;i<repeat;i++){
			if(UnityEngine.Random.value<0.5f){
				int swap = PR.Food[i];
				PR.Food[i] = PR.Food[i-1];
				PR.Food[i-1] = swap;
			}
		}
	} //空なら0、強力な食品が手に入る可能性も
	
	

}
