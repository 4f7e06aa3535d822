/*
 * Holds the player's save records and switches the active game mode: Field, Event, Battle, or mode
 * 4, which adopts an object tagged "MG". It also routes stat changes to the save data, the HUD and
 * the message queue. Awake loads P and P2 for the slot in use. Start waits one frame; unless the
 * mode is 4 it runs Init and then ResetSelf, and in every case it ends with SetMG. ChangeScene
 * tears down the old manager, takes P2.MG as the new Sc and runs ResetSelf and SetMG again.
 * Displayed parameters live in PM, rebuilt from base values and enhPara by CalcEnhance and
 * CalcParameter. Death saves the records and loads the Reality scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

using System;

 [System.Serializable]
 public class PlayerCtrl : MonoBehaviour {

	/// <summary>
	/// Set only at the end of Init. PanelColor checks it so the crack sound does not play while the
	/// HUD is first being drawn.
	/// </summary>
	bool			init;
	public string[]		ParaName;
	/// <summary>
	/// Indexed by emotion slot 0 to 3 in EmoDamage and CapaEmoUp.
	/// </summary>
	public string[]	EmoName = new string[]{"怒り","悲しみ","虚しさ","恐れ","","感情"};
	/// <summary>
	/// Indexed by Sc in ResetSelf, so every mode id must stay below its six entries.
	/// </summary>
	bool[]			SenTouchPanelT = new bool[]{true,false,true,true,true,false};
	/// <summary>
	/// Mode id used by every switch here: 1 Field, 2 Event, 3 Battle, 4 an existing object tagged
	/// "MG".
	/// </summary>
	public int		Sc;
	public EventMG	E;
	public FieldMG	F;
	public BattleMG	B;
	public JsPlayer		P;		//プレイヤー情報
	public JsPlayerSub	P2;
	public EmotionCtrl Heart;
	public RectTransform	heartR;
	public RectTransform	panelR;
	public int		pinch;
	public bool		isDead;
	public GameObject	OBJ;

	public Image	Crack;
	public Color[]		colpara;		//緑青灰赤
	public bool		skip;

	/// <summary>
	/// Maps a ChangeValue1 id to a ChangeSound wording type: ids 0 to 4 use type 0, HP uses 3,
	/// DreamTime uses 1, DP and EXP use 2.
	/// </summary>
	int[]	sentypeT = new int[]{0,0,0,0,0,3,1,2,2};

	public AudioClip[]	SE;
	public SoundCtrl	Son;
	public SentenceCtrl	SEN;			//システムメッセージ用

	public ItemListCtrl I;

	public ItemList IL;
	public VoiceList VL;
	public EnameCtrl	EN;
	public GraphicCtrl	GrCt;

	public RectTransform[]	rects;
	public Text[]			ParaNameTexs;
	public Text[]			texs;
	/// <summary>
	/// Maps PM index to the base field that GetParameter0 reads; CalcParameter uses entries 0 to 4.
	/// </summary>
	[System.NonSerialized]
	public static Pl_para[]	Para = new Pl_para[]{Pl_para.confidence, Pl_para.hope, Pl_para.courage, Pl_para.talk, Pl_para.MHP, Pl_para.HP, Pl_para.DreamTime,};

	public Bar		HPb;
	public Bar		EXPb;
	public Bar		DTb;
	public Text 	lvT;
	public RectTransform	lvR;
	public Text		Voi;
	public Text		VoiT;
	public RectTransform	VoiR;
	public Text		Emot;
	public Text		EmoT;
	public RectTransform	EmoR;

	public Friend	Fr;
	public Text		FriendT;
	public RectTransform	Frect;
	public int		F_Class;
	public Text		FriendClass;
	public Text		FriendLV;
	public Text		FriendComment;
	/// <summary>
	/// Alpha progress of the friend comment. 0 means idle and any other value means a pop is
	/// running, which F_CommentPop uses to cut the running pop short.
	/// </summary>
	float			F_C_a;

	public ParticleSystem	FreP;

	/// <summary>
	/// Effective confidence, hope, courage, talk and max HP after enhancement, written by
	/// CalcParameter. HP is capped by PM[4], not by P.MHP.
	/// </summary>
	public int[]	PM;			//パラ+エンハンス

	/// <summary>
	/// PZN, DTD and EXD are set by Slip, by CheckEmotion (PZN and DTD) and by Init on layer 6
	/// (EXD).
	/// </summary>
	public bool 		PZN;
	public bool 		DTD;
	public bool 		EXD;
	/// <summary>
	/// Ten entries: 0 to 4 are multipliers and 5 to 9 are additive bonuses for the same five
	/// parameters. CalcEnhance resets them to 1 and 0.
	/// </summary>
	public float[]		enhPara;
	public int 		Ideorogy;

	public FriendList	FL;
	public LyData		LY;

	/// <summary>
	/// DreamTime captured in Init, used as DTb's maximum and as the scale for its colour.
	/// </summary>
	public float	dmax;
	public string	Pname;

	public Image	senTouchImg;

	/// <summary>
	/// Runs before Start, so P and P2 already exist when Start reads P2.MG.
	/// </summary>
	public virtual void Awake()
	{
		JsGlobalInfo info = JsDataManager.LoadGlobalInfo ();
		P = JsDataManager.LoadPlayer (info.UsingSlot);
		P2 = JsDataManager.LoadPlayerSub (info.UsingSlot);
	}

	public virtual IEnumerator Start()
	{
		yield return null;
		Sc = P2.MG;
		// Mode 4 skips Init and ResetSelf, so no item list, layer map or parameter setup is done;
		// SetMG only hands this controller to the tagged object.
		if (Sc != 4) {
			yield return StartCoroutine(Init());
			yield return StartCoroutine(ResetSelf());
			yield return null;
		}
		StartCoroutine(SetMG());
	}
	/// <summary>
	/// Loads layer parameter names, instantiates the layer's item and voice list prefab as a child,
	/// loads the map and applies layer flags. It then consumes any pending pillow card, computes
	/// the enhancements and draws the HUD. CalcEnhance and Draw depend on IL, VL and LY, which are
	/// set earlier in this method.
	/// </summary>
	public virtual IEnumerator Init()
	{
		Heart.enabled = true;
		Heart.GetComponent<Image>().enabled = true;
		PM = new int[5];
		int	ly = P2.Layer;
		// Only the first four names come from the layer table; higher ParaName entries keep the
		// values set in the inspector.
		for (int i = 0; i < 4; i++)
		{
			ParaName[i] = AllLayerParameter.ParaName[ly][i];
			ParaNameTexs[i].text = ParaName[i];
		}

		GameObject	obj = GameObject.Instantiate(Resources.Load("DataList/ItemVoiceList"+ly)) as GameObject;
		obj.transform.SetParent(transform , false);
		// ItemList.Init runs on the new instance before IL and VL are taken from it.
		obj.GetComponent<ItemList>().Init();

		VL = obj.GetComponent<VoiceList>();
		IL = obj.GetComponent<ItemList>();
		I.List = IL;
		yield return null;

		LyDataLoad ();

		SEN.A.InitY(0.32f);
		switch(ly)
		{
			case 4:	SEN.ly4 = true;	break;
			case 6:
				EXD = true;
				ChangeParameterColor( texs[8] , 2 );
				break;
		}

		// -1 means no card is pending. The card is reset to -1 and P2 is saved right away, so a
		// later load does not apply it a second time.
		if (P2.PillowCard != -1) {
			obj = GameObject.Instantiate(Resources.Load( "DataList/Reality/PClist" )) as GameObject;
			obj.GetComponent<PClist> ().PillowCard (this);
			yield return null;
			P2.PillowCard = -1;
			JsDataManager.SaveSceneSub (P2);
			GameObject.Destroy(obj);
		}

		Pname = JsDataManager.GetName (PlayerName.first);
		dmax = P.DreamTime;
		DTb.Max(dmax);
		// PM must be computed before Draw, because Draw shows PM for parameters 0 to 4.
		CalcEnhance(true);
		Draw();
		init = true;
	}
	/// <summary>
	/// The caller must already have put the new mode in P2.MG. Sc still holds the old mode during
	/// teardown, so the outgoing manager's DestroyMG is the one that gets called.
	/// </summary>
	public virtual IEnumerator ChangeScene()
	{
		Debug.Log ("ChangeMG:" + Sc + ">" + P2.MG);
		SEN.Activate(false);
		yield return null;
		// Entering Field on a lane other than the loaded one discards the map. ResetSelf then
		// finds LY missing and loads the map for the new lane.
		if( P2.MG == 1 && LY.Ln != P2.Lane)
			GameObject.Destroy( LY.gameObject );
		switch (Sc) {
			case 1://Field
				F.DestroyMG();
				break;
			case 2://Event
				// Tells the Event manager whether the next mode is Battle.
				E.DestroyMG(P2.MG == 3);
				break;
			case 3://Battle
				B.DestroyMG ();
				break;
		}
		// Untags the outgoing object, so SetMG's FindWithTag("MG") for mode 4 cannot return it.
		OBJ.tag = "Untagged";
		// Unity destroys objects at the end of the frame. These yields let the old manager and LY
		// go away before ResetSelf tests !LY.
		yield return null;
		yield return null;
		Sc = P2.MG;
		yield return StartCoroutine(ResetSelf());
		yield return null;
		StartCoroutine(SetMG());
	}
	/// <summary>
	/// Does nothing after death. Otherwise it shows the sentence touch panel for modes whose
	/// SenTouchPanelT entry is true and reloads layer data if it is gone.
	/// </summary>
	public virtual IEnumerator ResetSelf()
	{
		Debug.Log ("ResetSelf");
		if (isDead)
			yield break;
		senTouchImg.enabled = SenTouchPanelT[Sc];
		yield return null;
		if( !LY )
			LyDataLoad ();
		GrCt.ResetScene ();
	}
	/// <summary>
	/// Instantiates the mode's manager prefab into OBJ and starts its SlaveStart with this
	/// controller, then resets SEN for the mode.
	/// </summary>
	public virtual IEnumerator SetMG()
	{
		Debug.Log ("NewMG:" + Sc);
		if (isDead)
			yield break;

		bool	sentenceFlg = false;
		switch (Sc) {
			case 1://Field
				OBJ = GameObject.Instantiate(Resources.Load( "MG/FieldMG" )) as GameObject;
				F = OBJ.GetComponent<FieldMG>();
				StartCoroutine(F.SlaveStart(this));
				yield return null;
				Heart.PanelScale (true, 0.15f);
				break;
			case 2://Event
				OBJ = GameObject.Instantiate(Resources.Load( "MG/EventMG" )) as GameObject;
				E = OBJ.GetComponent<EventMG>();
				yield return null;
				int drama = P2.DramaId;
				bool panelOpen = true;
				// A DramaId below 50 marks a text-driven event: the heart panel stays closed and
				// SEN.ResetScene gets true. For example, 30 gives sentenceFlg true and panelOpen
				// false. Ids above 96 also ensure the enemy bar exists.
				sentenceFlg = drama < 50;
				if(sentenceFlg)	panelOpen = false;
				if(drama > 96)
					CheckEN();
				Heart.PanelScale(panelOpen, 0.15f);
				yield return null;
				StartCoroutine(E.SlaveStart(this));
				break;
			case 3://Battle
				OBJ = GameObject.Instantiate(Resources.Load( "MG/BattleMG" )) as GameObject;
				B = OBJ.GetComponent<BattleMG>();
				CheckEN();
				Heart.PanelScale (true, 0.15f);
				yield return null;
				StartCoroutine(B.SlaveStart(this));
				break;
			case 4://Add
				OBJ = GameObject.FindWithTag ("MG");
				OBJ.SendMessage ("Init" , this);
				break;
		}

		StartCoroutine(SEN.ResetScene(Sc , sentenceFlg));
	}
	/// <summary>
	/// Creates the enemy bar once and reuses it while EN is alive.
	/// </summary>
	public virtual void CheckEN()
	{
		if( !EN )
		{
			GameObject obj = GameObject.Instantiate(Resources.Load("UI/EnemyBar")) as GameObject;
			EN = obj.GetComponent<EnameCtrl>();
			obj.transform.SetParent(transform, false);
			// Becoming the first sibling draws it behind the other HUD children.
			obj.transform.SetAsFirstSibling();
			EN.GrCt = GrCt;
			EN.Init (P2.Layer);
		}
	}
	/// <summary>
	/// The prefab path is built from layer and lane; layer 2, lane 1 loads "DataList/Ly/Map2_1".
	/// </summary>
	public virtual void LyDataLoad()
	{
		GameObject	obj = GameObject.Instantiate(Resources.Load( "DataList/Ly/Map" +P2.Layer+ "_" +P2.Lane )) as GameObject;
		LY = obj.GetComponent<LyData> ();
		obj.transform.SetParent (transform, false);
	}
	/// <summary>
	/// Type 0 sets PZN, 1 sets DTD, 2 sets EXD; any other type is ignored.
	/// </summary>
	public virtual void Slip(int type ,bool val)
	{
		switch (type) {
			case 0:	PZN = val;	break;
			case 1:	DTD = val;	break;
			case 2:	EXD = val;	break;
		}
	}

	//数値増減
	public virtual void Draw()
	{
		//	Start用，描画
		for(int i = 5 ; i < texs.Length ; i++)
			ChangeValue1(i , 0 , false , false , false);
		// The loop above redraws ids 5 and up with a zero change and no message or pop; ids 0 to 4
		// were already drawn by CalcParameter.
		lvT.text = P.LV.ToString ();

		Voice (P.Voice);
		Emotion (P.Emotion);
		GetFriend (P.Friend);
	}
	/// <summary>
	/// id selects the stat: 0 to 3 parameters, 4 MHP, 5 HP, 6 DreamTime, 7 DP, 8 EXP. With per, val
	/// is a percentage of the current value, so MHP 200 with val 10 becomes +20. CalcParameter
	/// calls this with val 0, which skips the recalculation branch, so the two do not recurse. sent
	/// queues a text message and effe runs the pop animation.
	/// </summary>
	public virtual void ChangeValue1(int id , int val , bool per = false , bool sent = true , bool effe = true)
	{
		//	AddHPとか
		int		adder = 0;
		SENobj	senadd = new SENobj();
		senadd.NoChoice (0 , true,4);

		switch (id) {
			case 0:	P.Confidence += val;	break;
			case 1:	P.Hope		 += val;	break;
			case 2:	P.Courage 	 += val;	break;
			case 3: P.Talk 		 += val;	break;
			case 4:
				if (per)
					val = (int)(UnityBuiltins.parseFloat(P.MHP) * 0.01f * UnityBuiltins.parseFloat(val));
				// MHP never drops below 1.
				P.MHP = Mathf.Max (1, P.MHP + val);
				break;
			case 5:
				if (per)
					val = (int)(UnityBuiltins.parseFloat(P.HP) * 0.01f * UnityBuiltins.parseFloat(val));
				// HP has no floor here; CheckDie handles HP at or below 0.
				P.HP = Mathf.Min (P.HP + val , PM[4]);
				StartCoroutine(HPb.Draw((float)P.HP));
				texs[id].text = P.HP.ToString ();
				CheckDie ();
				if(PZN)
					adder = 2;
				// HPb.ChangeColor returns a pinch level, and PanelColor runs only when that level
				// changes.
				int ppi = HPb.ChangeColor((float)P.HP , (float)PM[4]);
				if(pinch != ppi)
					PanelColor(ppi);
				break;
			case 7:
				P.DP = Mathf.Max( P.DP + val , 0 );
				texs[id].text = P.DP.ToString ();
				break;
			case 6:
				if (per)
					val = (int)(UnityBuiltins.parseFloat(P.DreamTime) * 0.01f * UnityBuiltins.parseFloat(val));
				P.DreamTime += val;
				texs[id].text = P.DreamTime.ToString ();
				DTb.ChangeColor((float)P.DreamTime , dmax);
				StartCoroutine(DTb.Draw((float)P.DreamTime));
				CheckDie ();
				if(DTD)
					adder = 2;
				break;
			case 8:
				P.EXP += val;
				texs[id].text = P.EXP.ToString ();
				StartCoroutine(EXPb.Draw((float)P.EXP));
				EXPb.LerpColor((float)P.EXP , 100f);
				// Overflow is not carried over: EXP 95 plus 10 becomes 0 with a level up. Any
				// negative result becomes 99 with a level down.
				if (P.EXP >= 100) {
					P.EXP = 0;
					StartCoroutine (LVup (true));
				} else if (P.EXP < 0) {
					P.EXP = 99;
					StartCoroutine (LVup (false));
				}
				break;
		}

		// For ids 0 to 4 the label shows the effective PM value, not the base field just changed.
		if (id <= 4) {
			if (val != 0)
				CalcParameter (id);
			texs [id].text = PM [id].ToString ();
			if (id == 4) {
				HPb.Max ((float)PM [4]);
				StartCoroutine (HPb.Draw ((float)P.HP));
			}
		}

		if (effe && id != 5) {
			Debug.Log ("Pop:" + rects [id].name);
			StartCoroutine (RectPop (rects [id], 1, 0.2f, val > 0));
			if (val > 0)
				StartCoroutine (FIO.Shine (texs [id], 0.2f));
		}

		if( sent )
		{
			// HP uses wording type 3, which already builds a whole sentence, so only other stats
			// get their name put in front.
			senadd = ChangeSound(senadd , val , sentypeT[id]);
			Debug.Log ("id" + id + ":" + ParaName[id]);
			if(id != 5)
				senadd.tex[0] = ParaName[id] + senadd.tex[0];
			senadd.sec = new float[]{0.8f};
			SEN.Stack (senadd);
		}
	}

	/// <summary>
	/// P2 is saved after every call. It returns true only when ShopEXP reaches 20 while ShopLV is
	/// below 10; for example 18 plus 5 leaves 3 and returns true. The ShopLV case raises the level,
	/// unlocks the charm at the new level in the separate PR record and saves PR.
	/// </summary>
	public virtual bool ChangeValue2(Sc_para para , int val)
	{
		//増減いろいろ
		//ページ等用
		bool clear = false;
		switch (para) {
			case Sc_para.Lane://図書館の明るさ
				P2.Lane = val;
				break;
			case Sc_para.ShopEXP:
				P2.ShopEXP += val;
				if (P2.ShopEXP >= 20 && P2.ShopLV < 10) {
					P2.ShopEXP -= 20;
					clear = true;
				}
				break;
			case Sc_para.ShopLV:
				GameObject	obj = GameObject.Instantiate(Resources.Load( "DataList/Reality/CharmList" )) as GameObject;
				CharmList		CM = obj.GetComponent<CharmList> ();
				JsPlayerR	PR = JsDataManager.LoadPlayerR(P2.Id);
				P2.ShopLV ++;
				PR.Charm[P2.ShopLV] = true;

				SystemMessage(new string[]{CM.Id[P2.ShopLV].Name + "を教えてもらった。"} , 1.5f , 4 , null);
				Destroy(obj);
				JsDataManager.SaveSceneR(PR);
				break;
			case Sc_para.Subjectivity:
				// Values move in tenths: val 1 adds 0.1.
				P.Subjectivity += UnityBuiltins.parseFloat(val) / 10;
				break;
			case Sc_para.Flexibility:
				P.Flexibility += UnityBuiltins.parseFloat(val) / 10;
				break;
			case Sc_para.HikaruCall:
				P2.HikaruCall = val;
				break;
		}
		JsDataManager.SaveSceneSub (P2);
		return clear;
	}
	/// <summary>
	/// Adds straight into the scene counter without saving.
	/// </summary>
	public virtual void ChangeValue3(int sub , int val)
	{
		//引数足しこみ
		P.SceneSub [sub] += val;
	}

	/// <summary>
	/// Rolls all gains first, then waits for SEN to finish before announcing them. OBJ gets LVup
	/// true at the start and false at the end.
	/// </summary>
	public virtual IEnumerator LVup(bool up)
	{
		if(isDead)	yield break;
		OBJ.SendMessage("LVup",true);

		// Example: PM[4] 150 at LV 10 gives 10 plus Random.Range(13, 20).
		int hp = PM[4] / 15 + UnityEngine.Random.Range(P.LV + 3 , P.LV * 2);
		bool[]	para1 = new bool[8];
		// Each of eight slots has a 50% chance. Slots 0 to 3 change a parameter by 1, and slots 4
		// to 7 raise emotion capacity. On level down the loop stops at slot 4, so capacities are
		// never rolled.
		for(int i = 0 ; i < para1.Length ; i++)
		{
			if(!up && i == 4)
				break;
			para1[i] = UnityEngine.Random.value < 0.5f;
		}

		yield return null;
		while(!SEN.isEnd)
			yield return null;

		if (up) {
			SystemMessage(new string[]{"レベルが上がった！"} , 2 , 4 , SE[4]);
			P.LV ++;
		} else {
			SystemMessage(new string[]{"レベルが下がった！"} , 2 , 4 , SE[1]);
			P.LV --;
			// A level down takes away 70% of the rolled gain, truncated toward zero: 23 becomes
			// -16.
			hp = (int)(hp * -0.7f);
		}
		lvT.text = P.LV.ToString ();
		StartCoroutine(RectPop (lvR , 1, 0.3f , up));
		if (up)
			StartCoroutine(FIO.Shine (lvT , 0.3f));
		StartCoroutine(EXPb.Draw((float)P.EXP));
		EXPb.LerpColor((float)P.EXP , 100f);
		texs [8].text = P.EXP.ToString ();
		yield return new WaitForSeconds(1);

		ChangeValue1 (4, hp , false , true , true);
		yield return new WaitForSeconds(0.4f);

		int p = 1;
		if (!up)
			p = -1;
		for(int i = 0 ; i < para1.Length ; i++)
		{
			if (para1 [i]) {
				if(i < 4)
					ChangeValue1(i , p , false , true , true);
				else
					CapaEmoUp(i-4);
				yield return new WaitForSeconds(0.4f);
			}
		}
		// 9999 refills HP, clamped to PM[4], with no message.
		ChangeValue1 (5, 9999, false , false , true);

		JsDataManager.SaveScene (P);
		OBJ.SendMessage("LVup",false);
	}
	public virtual void CapaEmoUp(int emo)
	{
		P.CapaEmotion[emo] ++;
		SENobj	senadd = new SENobj();
		senadd.NoChoice (0 , true , 4);
		senadd.tex = new string[]{EmoName[emo]+"耐性が少し上がった！"};
		senadd.sec = new float[]{0.8f};
		senadd.SE = new AudioClip[]{SE[7]};
		SEN.Stack (senadd);
	}

	/// <summary>
	/// The ones digit picks the effect and the tens digit plus one is the repeat count. For
	/// example, 23 raises Flexibility by 0.1 three times.
	/// </summary>
	public virtual void EmoResult(int para)
	{
		string[]	tas = new string[]{"変動なし",
		"感情up","感情dn","流動up","流動dn","主体up","主体dn"};
		// 1 raises one random emotion's damage through ConvertPara with bad true; 2 lowers it. 3
		// and 4 move Flexibility by +1 and -1, and 5 and 6 move Subjectivity the same way.
		int i = para % 10;
		int j = para / 10 + 1;
		for(int k = 0 ; k < j ; k ++)
		{
			switch(i)
			{
				case 1:case 2:
					bool bad = i % 2 == 1;
					ConvertPara(4 , true , bad , false);
					break;
				case 3:case 4:
					int n = (i-3)*-2 + 1;
					ChangeValue2(Sc_para.Flexibility , n);
					break;
				case 5:case 6:
					int m = (i-5)*-2 + 1;
					ChangeValue2(Sc_para.Subjectivity , m);
					break;
			}
			Debug.Log (tas[i]);
		}
	}
	public virtual void GetFriendItem(int friendId)
	{
		int friItem = FL.Id[friendId].ItemId;
		GetItem(friItem);
	}
	/// <summary>
	/// 0 marks an empty slot, and only the first CapaBelongings slots are used. When full, the item
	/// is dropped with a three-line message; otherwise it goes into the first empty slot.
	/// </summary>
	public virtual void GetItem(int item)
	{
		SENobj	senadd = new SENobj();
		senadd.NoChoice (1 , true , 4);
		senadd.keepWord = null;
		string	itemName = IL.Id [item].Name;
		if (CheckFullBelonging ()) {
			senadd.tex = new string[]{ itemName + " を手に入れた。" , "しかし持ちものがいっぱいだった！" , itemName + " を諦めた。" };
			senadd.sec = new float[]{1,1.6f,1.2f};
			senadd.SE = new AudioClip[]{ null , SE[1]};
		} else {
			senadd.tex = new string[]{ itemName + " を手に入れた。" };
			senadd.sec = new float[]{1.5f};
			senadd.SE = new AudioClip[]{SE[2]};
			for (int i = 0; i < P2.CapaBelongings; i++) {
				if (P.Belongings [i] == 0) {
					P.Belongings [i] = item;
					break;
				}
			}
			CheckFullBelonging ();
		}
		SEN.Stack (senadd);
	}
	public virtual void LoseItem(int sl)
	{
		P.Belongings[sl]= 0;
	}
	/// <summary>
	/// Moves items toward the front while keeping their order. For example, [0,5,0,7] becomes
	/// [5,0,0,7] and then [5,7,0,0]; the method returns once no item is left after a gap.
	/// </summary>
	public virtual void SortItem()
	{
		int	i = 1;
		int sleng = P2.CapaBelongings;
		for (int j = 0; j < sleng - 1; j ++) {
			if (P.Belongings [j] == 0) {
				i = j + 1;
				while(P.Belongings[i] == 0)
				{
					i ++;
					if(i >= sleng)
						return;
				}
				P.Belongings [j] = P.Belongings [i];
				P.Belongings [i] = 0;
			}
		}
	}
	/// <summary>
	/// Scans only the first CapaBelongings slots.
	/// </summary>
	public virtual bool CheckItem(int id)
	{
		int leng = P2.CapaBelongings;
		for (int i = 0; i < leng; i++) {
			if (P.Belongings [i] == id)
				return true;
		}
		return false;
	}
	/// <summary>
	/// With a capacity of 0 it reports full.
	/// </summary>
	public virtual bool CheckFullBelonging()
	{
		bool full = true;
		for (int i = 0; i < P2.CapaBelongings; i++) {
			if (P.Belongings [i] == 0) {
				full = false;
				break;
			}
		}
		return full;
	}

	public virtual void LoseSkill(int sl)
	{
		P.Skill[sl]= -1;
	}

	public virtual bool CheckFriend(int fId)
	{
		//フレンドかフレンドクッキー持ちか
		bool ba = fId == P.Friend;
		if (!ba) {
			ba = CheckItem (FL.Id [fId].ItemId);
		}
		return ba;
	}
	/// <summary>
	/// Friend 0 means no companion. The class index becomes 1 once FriendLV exceeds ClassChangeLV.
	/// Join and leave messages appear only when the friend actually changes, and a leave message
	/// needs the old id below 5.
	/// </summary>
	public virtual void GetFriend(int fr)
	{
		int oldf = P.Friend;
		P.Friend = fr;
		Fr = FL.Id [fr];
		FriendT.text = Fr.Name;
		int FLv = P2.FriendLV[fr];
		F_Class = 0;
		if (FLv > Fr.ClassChangeLV)
			F_Class ++;
		FriendClass.text = Fr.Class [F_Class];

		FriendLV.text = string.Empty;
		if (fr != 0) {
			FriendLV.text = "LV" + FLv;
			if(fr != oldf)
				SystemMessage(new string[]{Fr.Name + "が仲間になった。"} , 1.2f , 4 , SE[3]);
		} else if (fr != oldf && oldf < 5)
			SystemMessage(new string[]{FL.Id[oldf].Name + "が仲間ではなくなった。"} , 1.2f , 4 , SE[1]);
	}
	public virtual void F_LVup()
	{
		F_Comment(3 , 1 , true);
		P2.FriendLV[P.Friend] ++;
		FriendLV.text = "LV" + P2.FriendLV[P.Friend];
		StartCoroutine(RectPop (FriendLV.GetComponent<RectTransform>() , 0.5f, 0.3f , true));
		StartCoroutine(FIO.Shine (FriendLV , 0.3f));
	}
	/// <summary>
	/// Slot wea gets arm sl, where -1 means empty. If the slot was empty, only the new arm's bonus
	/// is added and redrawn. Otherwise all enhancements are rebuilt, which drops the old arm's
	/// bonus. broken announces the old arm by name.
	/// </summary>
	public virtual void SetArm(int wea , int sl , bool broken)
	{
		int ori = P.Arm[wea];
		P.Arm [wea] = sl;
		if (ori == -1)
			CheckArm (wea, false);
		else
			CalcEnhance (true);
		if (broken) {
			string aName = IL.GetArmName(ori);
			SystemMessage(new string[]{aName + "に飽きてしまった。"} , 1.2f , 4 , SE[1]);
		}
	}
	public virtual void CheckArmBreak(int wea)
	{
		if (P.Arm [wea] == -1)
			return;
		if (Dice.Roll(2 , IL.ArmList[P.Arm[wea]].Break2D) )
			SetArm (wea, -1, true);
	}
	/// <summary>
	/// -1 clears the voice. Setting the current value again only refreshes the label, with no
	/// message or recalculation, which is how Draw uses it. Going from none to a voice adds its
	/// multipliers and redraws; any other change rebuilds all enhancements.
	/// </summary>
	public virtual void Voice(int v)
	{
		int	ori = P.Voice;
		string	sys = null;
		bool	arming = v == ori;
		P.Voice = v;
		Voi.text = v == -1 ? string.Empty:"噂";
		int	vs = default(int);
		if (v == -1) {
			VoiT.text = string.Empty;
			if (arming)
				return;
			else
				sys = Pname + "の噂は消えた。";
		} else {
			Voice o = VL.Id[v];
			string vn = o.Name.Replace("$P" , JsDataManager.GetName(PlayerName.family));
			VoiT.text = vn;
			if (o.Good == true) {
				vs = 7;
				VoiT.color = colpara [1];
			} else {
				vs = 8;
				VoiT.color = colpara [2];
			}
			if (arming)
				return;
			else
				sys = Pname + "は" + vn + "になった。";
			StartCoroutine(RectPop(VoiR ,0.5f , 0.3f , true));
			P.VoiceTurn = o.Turn;
		}
		SystemMessage(new string[]{sys} , 1.4f , 4 , SE[vs]);

		if (ori == -1) {
			CheckVoice (false);
			CalcAllPara ();
		} else
			CalcEnhance (true);
	}

	public virtual void Heal(int p , bool per = false)
	{
		//	回復処理
		ChangeValue1 (5, p , per , true , true);
	}
	/// <summary>
	/// Scales by 30% per level of difference, with a floor of 0.1. Example: ex 10, enemy LV 5
	/// against player LV 3 gives 16; LV 1 against LV 10 gives 1.
	/// </summary>
	public virtual float EXPcalc(float ex , int lv)
	{
		return ex * Mathf.Max(0.1f , 1f + UnityBuiltins.parseFloat(lv - P.LV) * 0.3f);
	}
	/// <summary>
	/// dmg is a positive amount that becomes a negative HP change. Shake sizes are at least 25 and
	/// 40; dmg 90 gives 30 and 45. Each hit uses up one barrier turn, and the barrier is removed
	/// when the count reaches 0.
	/// </summary>
	public virtual void Damage(int dmg , bool per , bool sent)
	{
		//ダメージ受けるエフェクト
		dmg = -dmg;
		int dir = 1;
		if (UnityEngine.Random.value > 0.5f)
			dir = -1;
		StartCoroutine(Shaked( panelR , Mathf.Max( -dmg / 3  , 25  ) , dir , -1,1,false , true));
		StartCoroutine(Shaked(heartR , Mathf.Max( -dmg / 2  , 40  ) , dir , -1,1,false , true));
		ChangeValue1 (5, dmg , per , sent , true);

		if(P.E_ReduceTurn > 0)
		{
			P.E_ReduceTurn --;
			if(P.E_ReduceTurn == 0)
				StartCoroutine(Reduce(0 , 0));
		}
	}
	/// <summary>
	/// turn 0 removes the barrier and any other value sets one; the stats are stored first, then
	/// the message is queued a frame later.
	/// </summary>
	public virtual IEnumerator Reduce(int turn , int val)
	{
		//効果ターン切れ処理のため
		P.E_ReduceTurn = turn;
		P.E_Reduce = val;
		yield return null;
		string	tex = null;
		AudioClip	se = null;
		if(turn != 0)
		{
			tex = Pname + "の周囲にバリアが張られた！";
			se = SE[7];
		}
		else
			tex = Pname + "のバリアは消えた！";
		SystemMessage(new string[]{tex} , 1.2f , 4 , se);
	}
	/// <summary>
	/// ConvertBy6 splits val into a target and a power. Targets 0 to 3 are one parameter; 4 uses
	/// RandomOne.Ints with power 1; 5 is all four. Example: 13 gives Hope +3. With emo, the sign is
	/// inverted into EmoDamage. Without emo, sent only controls the pop, while the message is
	/// queued every time.
	/// </summary>
	public virtual void ConvertPara(int val , bool emo , bool bad , bool sent)
	{
		//val6のここで決める
		int[]	para = null;
		int		pow;
		int[]	cp = ConvertBy6(val);

		switch(cp[0])
		{
			case 4:
			case 5:
				para = RandomOne.Ints(cp[1],4);
				pow = 1;
				if(cp[0] == 5)
				{
					para = new int[]{0,1,2,3};
					pow = cp[1];
				}
				break;
			default :
				para = new int[]{cp[0]};
				pow = cp[1];
				break;
		}

		if(bad)
			pow = -pow;
		for (int i = 0; i < para.Length; i ++) {
			if (emo)
				EmoDamage (para [i], -pow, sent);
			else
				ChangeValue1 (para [i], pow, false, true , sent);
		}
	}
	/// <summary>
	/// Example: 17 gives target 5 and power 3.
	/// </summary>
	public virtual int[] ConvertBy6(int para)
	{
		int[]	cp = new int[2];
		cp[0] = para % 6;
		cp[1] = para / 6 + 1;
		return cp;
	}

	/// <summary>
	/// Lowering stops at 0 and raising stops at capacity plus 5. The rest runs only when emotion em
	/// crosses its capacity in either direction.
	/// </summary>
	public virtual void EmoDamage(int em , int val , bool sent)
	{
		bool	before = (P.CapaEmotion[em] < P.EmotionDmg[em]);
		{
			string	tex = null;
			if(val < 0)
			{
				tex = Pname + "の" + EmoName[em] + "が少し収まった。";
				P.EmotionDmg[em] = Mathf.Max(0 , P.EmotionDmg[em] + val);
			}
			else
			{
				tex = Pname + "の心に" + EmoName[em] + "が湧いた。";
				P.EmotionDmg[em] = Mathf.Min(P.CapaEmotion[em] + 5 , P.EmotionDmg[em] + val);
			}
			if(sent) SystemMessage(new string[]{tex} , 1.2f , 4 , null);
		}

		if ((P.CapaEmotion [em] < P.EmotionDmg [em]) == before)
			return;
		bool[]	emoB = new bool[4];
		for(int i = 0 ; i < 4 ; i++)
		{
			emoB[i] = (P.CapaEmotion[i] < P.EmotionDmg[i]);

			// When raising, each overflowing emotion pushes one point into the next, with 3
			// wrapping to 0.
			if(emoB[i] && val > 0)
			{
				int	j = i + 1;
				if(j == 4)
					j = 0;
				P.EmotionDmg[j] ++;
				emoB[j] = (P.CapaEmotion[j] < P.EmotionDmg[j]);
			}
		}

		// Bit i is set for each overflowing emotion; overflow in 0 and 2 gives 5.
		int	emo = 0;
		for(int i = 0 ; i < 4 ; i++)
		{
			if(emoB[i])
				emo += (int)Mathf.Pow(2 , i);
		}
		if (P.Emotion != emo)
			Emotion (emo);
	}
	/// <summary>
	/// e is a bitmask index into AllStatus.Emotion. Setting the same value only refreshes labels.
	/// </summary>
	public virtual void Emotion(int e)
	{
		//付加の受け渡し
		string	sy = null;
		bool before = P.Emotion == e;
		int	erg = P.Emotion;
		P.Emotion = e;
		EmoT.text = AllStatus.Emotion [e];
		if(P.Emotion != 0)
		{
			Emot.text = "感情";
			if (before)
				return;
			else
				sy = Pname + "は" + AllStatus.Emotion [e] + "になった！";
			StartCoroutine(RectPop(EmoR , 0.5f , 0.3f , true));
		}
		else
		{
			Emot.text = string.Empty;
			if (before)
				return;
			else
				sy = Pname + "は我に返った。";
		}
		// No message is shown in Event mode.
		if(Sc != 2)
			SystemMessage(new string[]{sy} , 1.5f , 4 , null);
		// Coming from no emotion adds its multipliers on top of the current ones; any other change
		// rebuilds all enhancements.
		if(erg == 0)
		{
			CheckEmotion (false);
			CalcAllPara ();
		}
		else
			CalcEnhance (true);
	}
	/// <summary>
	/// DreamTime is checked first, so when both run out the cause is type 0.
	/// </summary>
	public virtual void CheckDie()
	{
		if (isDead)
			return;
		if (P.DreamTime <= 0)
			Dead (0);
		else if (P.HP <= 0)
			Dead (1);
	}

	/// <summary>
	/// isDead is set first, which stops later calls to CheckDie, ResetSelf, SetMG and LVup.
	/// Disabling the EventSystem blocks input. The death text depends on cause and mode and is
	/// saved with P before DreamEnd runs.
	/// </summary>
	public virtual void Dead(int type)
	{
		Debug.Log ("Dead."+type);
		isDead = true;
		GameObject.Find ("EventSystem").SetActive (false);
		if (OBJ)
			OBJ.SendMessage ("IsDead");
		//以下、マルっと記憶データをセーブする
		Son.Stop ();
		SystemMessage(new string[]{"力尽きた・・・"}, 2.4f , 4 , null);
		Heart.HeartBreak (true);

		JsPlayerR		PR = JsDataManager.LoadPlayerR(P.Id);
		string			deadt = "力尽きた。";
		switch(type)
		{
			case 0:	deadt = "時間が尽きた。";
				break;
			case 1:
					if(Sc == 2 && P2.DramaId < 95)//Eve
					{
						if(P2.DramaId == 70)
						{
							if(E)
								deadt = E.EventName +"を乗り越えられなかった。";
						}
						else
							Debug.LogError("UnExpected");
					}
					else if(Sc == 2 || Sc == 3)//Bat
					{
						// The local EN hides the field of the same name.
						GameObject	ENOBJ = GameObject.FindWithTag("Enemy");
						if(ENOBJ)
						{
							EnameCtrl EN = ENOBJ.GetComponent<EnameCtrl>();
							deadt = EN.E.Name;
							if(Sc == 3)
								deadt += "に敗北した。";
							else
								deadt += "との駆け引きに敗れた。";
						}
					}
					else if(Sc == 1)
						deadt = "虚しさに耐えられなかった。";
					break;
		}
		PR.DeadText = deadt;

		JsDataManager.SaveScene (P);
		JsDataManager.SaveSceneR (PR);
		StartCoroutine (DreamEnd ());
	}
	/// <summary>
	/// Runs a 4-second flash fade while showing the layer image LyImg[1], then loads the Reality
	/// scene.
	/// </summary>
	public virtual IEnumerator DreamEnd()
	{
		GameObject obj = GameObject.Instantiate(Resources.Load( "Effect/Flash" )) as GameObject;
		Flash js = obj.GetComponent<Flash> ();
		js.outTime = 4;
		js.wait = -1;
		StartCoroutine (js.Out ());
		obj = GameObject.Instantiate(Resources.Load( "UI/ImgContainer" )) as GameObject;
		ImgContainer IMG = obj.GetComponent<ImgContainer> ();
		obj = GameObject.FindWithTag ("GraphCt");
		Image target = obj.GetComponent<GraphicCtrl> ().LyImg [1];
		IMG.Set (new Sprite[]{target.sprite});
		yield return new WaitForSeconds (4);
		// Destroys the root object that holds Son, along with everything under it.
		Transform	effe = Son.transform.root;
		GameObject.Destroy (effe.gameObject);
		SceneManager.LoadScene ("Reality");
	}

	/// <summary>
	/// Shows a cover comment and particles, shakes the friend panel diagonally with at least
	/// strength 25, and starts F_Dead when death is true.
	/// </summary>
	public virtual IEnumerator F_Cover(float d , bool death)
	{
		F_Comment(1,1.2f,death);
		StartCoroutine(RectPop(Frect , 0.5f, 0.4f , true));
		yield return new WaitForSeconds(0.3f);
		FreP.Play ();
		if(death)
			StartCoroutine(F_Dead ());
		int dir = 1;
		if (UnityEngine.Random.value > 0.5f)
			dir = -1;
		yield return StartCoroutine(Shaked( Frect , Mathf.Max(d / 4 , 25) , dir , -1, 3,true,true));
		FreP.Stop();
	}
	/// <summary>
	/// Scales up by scale over time seconds, then back over twice as long; big false shrinks
	/// instead. With scale 1 and time 0.2 it reaches 2x after 0.2 s and returns after a further 0.4
	/// s.
	/// </summary>
	IEnumerator RectPop(RectTransform rect , float scale , float time , bool big)
	{
		float	t = 0;
		float	sc = scale;
		if (!big)
			sc = -scale;

		while (t < 1) {
			t += Time.deltaTime / time;
			rect.localScale = new Vector3 (1+sc*t,1+sc*t,1);
			yield return null;
		}

		t = 1;
		while (t > 0) {
			t -= Time.deltaTime / time / 2;
			rect.localScale = new Vector3 (1+sc*t,1+sc*t,1);
			yield return null;
		}
		rect.localScale = Vector3.one;
	}
	public virtual IEnumerator F_Dead()
	{
		StartCoroutine (F_ShadowVanish());
		yield return new WaitForSeconds (0.3f);
		StartCoroutine(FIO.Tex(FriendT , false , 0.4f));
	}
	/// <summary>
	/// Reddens and widens the shadow over 0.6 s. FriendLV drops by one only at 10 or above, and
	/// then the companion is removed.
	/// </summary>
	public virtual IEnumerator F_ShadowVanish()
	{
		Shadow	sha = FriendT.GetComponent<Shadow>();
		float	t = default(float);
		while (t < 1) {
			t += Time.deltaTime/0.6f;
			sha.effectColor = new Color(t,0,0 , 0.75f+t*0.25f);
			sha.effectDistance = new Vector2(2+8*t , -2-t);
			yield return null;
		}

		if(P2.FriendLV[P.Friend] >= 10)
			P2.FriendLV[P.Friend]--;
		JsDataManager.SaveSceneSub(P2);
		GetFriend (0);

		sha.effectColor = new Color(0,0,0,0.8f);
		sha.effectDistance = new Vector2(2 , -2);
		yield return new WaitForSeconds(0.6f);
		Color	col = FriendT.color;
		col.a = 1;
		FriendT.color = col;
	}
	/// <summary>
	/// Plays SE[6] for friend shakes and SE[5] otherwise, only when dmg is true. The remaining pow
	/// sets ShakeEnd's duration.
	/// </summary>
	public virtual IEnumerator Shaked(RectTransform rect , float pow, int Xdir, int Ydir, int tofro, bool fre , bool dmg)
	{
		if (fre) {
			if(dmg)
				Son.SEplay (SE [6], 1);
		} else {
			if(dmg)
				Son.SEplay (SE [5], 1);
		}
		// Mode 0 moves once. Mode 1 alternates horizontally from 1.5 times pow, dividing by 1.2
		// each frame until pow is 5 or less. Mode 2 does the same vertically, and mode 3
		// diagonally with /1.1 down to 8.
		switch (tofro) {
			case 0:
				rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x + pow * Xdir, rect.anchoredPosition.y + pow * Ydir);
				break;
			case 1:
				pow *= 1.5f;
				while (pow > 5) {
					rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x + pow * Xdir, rect.anchoredPosition.y + pow * Ydir / 50);
					yield return null;
					pow /= 1.2f;
					Xdir = -Xdir;
				}
				break;
			case 2:
				while (pow > 5) {
					rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x + pow * Xdir / 3, rect.anchoredPosition.y + pow * Ydir);
					yield return null;
					pow /= 1.2f;
					Ydir = -Ydir;
				}
				break;
			case 3:
				while (pow > 8) {
					rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x + pow * Xdir, rect.anchoredPosition.y + pow * Ydir);
					yield return null;
					pow /= 1.1f;
					Xdir = -Xdir;
					Ydir = -Ydir;
				}
				break;
		}
		StartCoroutine (ShakeEnd(rect, pow));
	}

	/// <summary>
	/// Eases anchoredPosition back to zero, taking zero as the rest position.
	/// </summary>
	public virtual IEnumerator ShakeEnd(RectTransform rect , float time)
	{
		// Mode 1 ends with pow between about 4.2 and 5, giving roughly 0.83 to 1 s; a pow of 9 or
		// more gives 1.8 s.
		time = Mathf.Min(time , 9) / 5;
		float	t = 0;
		Vector3 opos = rect.anchoredPosition;

		while (t < 1) {
			yield return null;
			t += Time.deltaTime / time;
			rect.anchoredPosition = opos - opos * t;
		}
		rect.anchoredPosition = Vector3.zero;
	}

	/// <summary>
	/// skip becomes true only when it was false and swi is true. Pressing again with true turns it
	/// off, and false always clears it.
	/// </summary>
	public virtual void SkipButton(bool swi)
	{
		skip = !skip && swi;
		Heart.Skip(skip);
	}

	//各値を計算して、ページ移動にeffectかける
	public virtual void CalcEnhance(bool all)
	{
		//マイナスの場合にマイナス補正かかる
		enhPara = new float[]{ 1,1,1,1,1 , 0,0,0,0,0};
		// enhPara starts neutral. With all true each source adds without redrawing, and
		// CalcAllPara then recomputes all five parameters once.
		CheckIdeorogy (all);
		CheckEmotion (all);
		CheckVoice (all);
		CheckArm (0 , all);
		CheckArm (1 , all);
		if( all )
			CalcAllPara ();
    }
	public virtual void CalcAllPara()
	{
		for(int i = 0 ; i < 5 ; i ++)
			CalcParameter (i);
    }
	/// <summary>
	/// PM is (base + bonus) × multiplier, truncated. Example: 20 + 3 = 23, and 23 × 1.2 = 27.6,
	/// giving 27. The text colour shows whether PM is above or below the base.
	/// </summary>
	public virtual void CalcParameter(int t)
	{
		int n0 = GetParameter0(Para[t]);
		PM [t] = (int)(n0 + enhPara[t+5]);
		PM [t] = (int)(PM[t] * enhPara [t]);
		n0 = ParameterColor (n0 , PM[t]);
		ChangeParameterColor(texs[t] , n0);
		// After max HP changes, HP is clamped to the new PM[4] and redrawn.
		ChangeValue1 (t, 0, false , false , false);
		if (t == 4) {
			P.HP = Mathf.Min (P.HP , PM [4]);
			ChangeValue1 (5 , 0 , false , false , false);
		}
    }
	public virtual void CheckIdeorogy(bool all)
	{
		// Subjectivity counts three times as much as the rounded Flexibility.
		Ideorogy = (int)(3 * UnityBuiltins.parseInt(P.Subjectivity) + Mathf.Round(P.Flexibility));
		int	n = default(int);
		int[]	ns = new int[]{0,3,2};

		n = ns[ (Ideorogy%3 + 3)%3 ];
    }
	//パラメータEnhance
	public virtual void CheckEmotion(bool all)
	{
		// Applies the AllStatus.EmotionPara row for the current mask as multipliers on parameters
		// 0 to 3. The loop also counts set bits in m; for mask 5, m is 2. One active emotion or
		// none sets no flags, two set PZN, and three or four set both PZN and DTD.
		int	n = P.Emotion;
		int	m = 0;

		for(int i = 0 ; i < 4 ; i ++)
		{
			EnhancePara(i , AllStatus.EmotionPara[P.Emotion][i] , false , !all);
			if(n % Mathf.Pow(2,i+1) != 0)
			{
				n = (int)(n - Mathf.Pow(2,i));
				m ++;
			}
		}
		switch(m)
		{
			case 0:	case 1:
				DTD = false;
				PZN = false;
				break;
			case 2:
				DTD = false;
				PZN = true;
				break;
			case 3: case 4:
				DTD = true;
				PZN = true;
				break;
		}
	}
	/// <summary>
	/// Multiplies each parameter listed by the voice by its matching value.
	/// </summary>
	public virtual void CheckVoice(bool all)
	{
		if (P.Voice == -1)
			return;
		Voice	vo = VL.Id [P.Voice];
		for (int i = 0; i < vo.Para.Length; i++) {
			int k = vo.Para[i];
			EnhancePara(k , vo.Val[i] , false , !all);
		}
	}
	/// <summary>
	/// Arms add bonuses. The optional extra goes to ExtraPara, and the item's main effect goes to
	/// parameter 0 for slot 0 and to MHP (4) for slot 1.
	/// </summary>
	public virtual void CheckArm(int wea , bool all)
	{
		Debug.Log ("ArmSet");
		int	arm = P.Arm[wea];
		if (arm == -1)
			return;
		Arm	wl = IL.ArmList [arm];
		if (wl.ExtraPara != -1) {
			EnhancePara(wl.ExtraPara , wl.ExtraVal , true ,!all);
		}
		int	ecp = default(int);
		if (wea == 1)
			ecp = 4;
		EnhancePara(ecp, IL.Id[IL.GetArmItemId(arm)].EffectVal , true , !all);
	}
	/// <summary>
	/// plus adds into the bonus entry p+5, otherwise the multiplier at p is multiplied. draw
	/// recomputes only parameter p.
	/// </summary>
	public virtual void EnhancePara(int p , float val , bool plus , bool draw)
	{
		if(plus)
      		enhPara [p + 5] = enhPara [p + 5] + val;
   	    else
			enhPara [p]	    = enhPara [p] * val;
		if (draw)
			CalcParameter (p);
	}

	/// <summary>
	/// Clears SEN when it accepts a touch. In Event mode with skipping allowed, it also starts the
	/// hold check.
	/// </summary>
	public virtual void SentenceTouch()
	{
		if (!SEN)
			return;
		if(SEN.touch)
		{
			SEN.AllClear(false);
			SEN.clear = true;
		}
		if(Sc == 2 && E.skip)
		{
			StartCoroutine(SentenceTouchSub());
		}
    }
	/// <summary>
	/// Time counts only while SEN.A.state is off. After 0.5 s of holding, skip turns on if the
	/// current timeline entry allows it.
	/// </summary>
	public virtual IEnumerator SentenceTouchSub()
	{
		float	sec = default(float);
		while (Input.GetMouseButton(0))
		{
			if(SEN.A.state == Astate.off)
				sec += Time.deltaTime;
			if(sec > 0.5f)
			{
				if(E.TL_js[E.TL].skipTo)
					SkipButton(true);
				break;
			}
			yield return null;
		}

	}


	/// <summary>
	/// val above 0 uses SE[0], otherwise SE[1]. Zero still gets the rising wording, and type 3
	/// overrides the sound. Example: -15 with type 3 gives the damage sentence for 15 with SE[5].
	/// </summary>
	public virtual SENobj ChangeSound(SENobj sen , int val , int type)
	{
		string abs = Mathf.Abs (val).ToString ();

		if (val > 0)
			sen.SE = new AudioClip[]{SE [0]};
		else
			sen.SE = new AudioClip[]{SE [1]};

		switch(type)
		{
			case 0:
				if(val >= 0)
					sen.tex = new string[]{"が " + abs + " 上がった！"};
				else
					sen.tex = new string[]{"が " + abs + " 下がった！"};
				break;
			case 1:
				if(val >= 0)
					sen.tex = new string[]{"が " + abs + " 増えた！"};
				else
					sen.tex = new string[]{"が " + abs + " 減った！"};
				break;
			case 2:
				if(val >= 0)
					sen.tex = new string[]{"を " + abs + " 手に入れた！"};
				else
					sen.tex = new string[]{"が " + abs + " 減った！"};
				break;
			case 3:
				if(val >= 0)
				{
					sen.tex = new string[]{abs + " 回復した！"};
					sen.SE = new AudioClip[]{SE[0]};
				}
				else
				{
					sen.tex = new string[]{Pname + "は " + abs + " のダメージを受けた！"};
					sen.SE = new AudioClip[]{SE[5]};
				}
				break;
		}


		return sen;
	}
	//パラメーター色計算
	public virtual int ParameterColor(int ord , int enh)
	{
		// Returns 1 when the effective value is higher than the base, 2 when lower and 0 when
		// equal, as an index into colpara.
		int	chan = 0;
		if(enh > ord)
			chan = 1;
		else if(enh < ord)
			chan = 2;
		return chan;
	}
	//パラメータの色変化
	public virtual void ChangeParameterColor(Text tex , int col)
	{
		tex.color = colpara[col];
	}
	/// <summary>
	/// The level comes from HPb.ChangeColor. Level 2 shows the crack and, after Init, plays SE[9].
	/// </summary>
	public virtual void PanelColor(int pi)
	{
		pinch = pi;
		Image colImg = panelR.GetComponent<Image>();
		switch(pi)
		{
			case 0:
				colImg.color = new Color(1, 1, 1, 0.25f);
				Crack.enabled = false;
				break;
			case 1:
				colImg.color = new Color(1, 0.5f, 0.5f, 0.25f);
				Crack.enabled = false;
				break;
			case 2:
				Crack.enabled = true;
				colImg.color = new Color(1, 0.5f, 0.5f, 0.25f);
				if(init)
					Son.SEplay(SE[9],1);
				break;
		}
	}

	public virtual int GetParameter0(Pl_para para)
	{
		int	result = default(int);
		switch (para) {
			case Pl_para.MHP:
				result = P.MHP;
				break;
			case Pl_para.HP:
				result = P.HP;
				break;
			case Pl_para.confidence:
				result = P.Confidence;
				break;
			case Pl_para.hope:
				result = P.Hope;
				break;
			case Pl_para.courage:
				result = P.Courage;
				break;
			case Pl_para.talk:
				result = P.Talk;
				break;
			case Pl_para.DP:
				result = P.DP;
				break;
			case Pl_para.EXP:
				result = P.EXP;
				break;
			case Pl_para.LV:
				result = P.LV;
				break;
			case Pl_para.DreamTime:
				result = P.DreamTime;
				break;
			default :
				Debug.LogError("Unset Parameter!!");
				break;
		}
		return result;
	}

	/// <summary>
	/// Idle comments appear only with a companion and only in Field or Battle.
	/// </summary>
	public virtual void F_Wait()
	{
		if (P.Friend == 0)
			return;
		switch (Sc) {
			case 1:
				F_Comment (4, 2 , false);
				break;
			case 3:
				F_Comment (5, 1.2f , false);
				break;
		}
	}
	/// <summary>
	/// state 0 to 5 picks a comment pool, and "$P" is replaced with the player's name.
	/// </summary>
	public virtual void F_Comment(int state , float sec , bool shine = false)
	{
		string	str = null;
		switch(state)
		{
			case 0:	str = RandomOne.Str(Fr.AttackComment);	break;
			case 1:	str = RandomOne.Str(Fr.CoverComment);	break;
			case 2:	str = RandomOne.Str(Fr.WinComment);	break;
			case 3:	str = RandomOne.Str(Fr.LVupComment);	break;
			case 4:	str = RandomOne.Str(Fr.HimaCommentF);	break;
			case 5:	str = RandomOne.Str(Fr.HimaCommentB);	break;
		}
		str = str.Replace("$P" , Pname);
		StartCoroutine(F_CommentPop(str , sec));
		if(shine)
			StartCoroutine (FIO.Shine (FriendComment , sec / 1.5f));
	}
	/// <summary>
	/// Fades in over sec/6, holds for sec and fades out over sec/3; for sec 1.2 that is 0.2, 1.2
	/// and 0.4 s.
	/// </summary>
	public virtual IEnumerator F_CommentPop(string str , float sec)
	{
		Debug.Log ("F:" + str);
		FriendComment.text = str;
		// Setting 1 makes a running pop skip its remaining fade steps. This pop waits until that
		// one sets the value back to 0, while the new text is already shown.
		if (F_C_a != 0) {
			F_C_a = 1;
			while(F_C_a != 0)
				yield return null;
		}

		while(F_C_a < 1)
		{
			F_C_a += Time.deltaTime / sec * 6;
			float	a = F_C_a;
			Color	col = FriendComment.color;
			col.a = a;
			FriendComment.color = col;
			yield return null;
		}

		F_C_a = 0.01f;
		yield return new WaitForSeconds(sec);
		while(F_C_a < 1)
		{
			F_C_a += Time.deltaTime / sec * 3;
			float	a = 1-F_C_a;
			Color	col = FriendComment.color;
			col.a = a;
			FriendComment.color = col;
			yield return null;
		}
		F_C_a = 0;
	}

	/// <summary>
	/// Every line gets the same duration, and the sound is attached only when one is given.
	/// </summary>
	public virtual void SystemMessage(string[] tex , float sec , int col = 0 , AudioClip se = null)
	{
		Debug.Log ("SystemMessage!" + tex [0]);
		SENobj	senadd = new SENobj();
		senadd.NoChoice (0 , true,col);
		senadd.tex = tex;
		senadd.sec = new float[tex.Length];
		for (int i = 0; i < tex.Length; i++)
			senadd.sec[i] = sec;
		if (se)
			senadd.SE = new AudioClip[]{se};
		SEN.Stack (senadd);
	}

}
