/*
 * Shows queued sentences line by line across four rotating text slots, Js[0] to Js[3], and routes
 * choice results to the event, battle, field or guide manager picked in ResetScene. ResetScene
 * must run first: it caches the manager, resets the slots and starts the StackCtrl loop. Stack
 * feeds that loop through stackStr. Run plays each line and marks its channel busy in isPlay;
 * slots 0 and 2 share channel 0, and slots 1 and 3 share channel 1. Chosen takes the player's pick
 * and either stores choiNum for Run or forwards it to the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class SentenceCtrl : MonoBehaviour {

	public float textY;
	public GameObject OBJ;
	
	public Abutton A;
	public PanelCtrl PN;
	
	public int Sc ;
	public EventMG E;
	public BattleMG B;
	public FieldMG F;
	
	/// <summary>
	/// four lets the second line of a sentType 2 sentence start without the usual wait between
	/// lines.
	/// </summary>
	public bool cancel, four ,touch;
	public Color[] textColor;
	public bool ly4;
	public Sentence[] Js;
	public int choiNum;
	/// <summary>
	/// nowR is the slot last used; Roll(nowR) gives the next one, so 3 means the next line goes to
	/// slot 0.
	/// </summary>
	public int nowR;
	public int endL;
	/// <summary>
	/// Sentences are taken from index 0 and removed only after all their lines, and any choice,
	/// have finished.
	/// </summary>
	public List<SENobj > stackStr ;
	CHOobj cho;
	public SENobj sen;
	public bool alive;
	public bool isEnd;

	public bool[] isPlay;
	public bool clear;
	/// <summary>
	/// chain counts the lines shown since the display last went idle, and Run grows the text size
	/// with it.
	/// </summary>
	public int chain;
	
	public string setSkillStr ;
	/// <summary>
	/// setSkill is -1 when no skill name is waiting to be shown.
	/// </summary>
	int setSkill = -1 ;
	
	public string[] repeatStr ;
	public bool repeat ;

	public int[] keepWord ;
	public int keepPara ;

	public SoundCtrl Son ;
	
	// Use this for initialization
	public virtual void Start () {
		// Indices used here: 0 is restored by ChangeY, 1 is used for repeats and skill names, and
		// 2 and 5 are picked by Run when the sentence color is 2 or ly4 is set.
		textColor = new Color[] {Color.white,new Color(1,1,.5f,1),new Color(1f,.7f,.94f,1),new Color(.7f,.7f,.7f,1),new Color(.5f,1,.9f,1),new Color(.5f,.5f,1,1)};
		isPlay = new bool[2];
		keepWord = new int[3];
	}

	//Sinitialize
	public virtual IEnumerator ResetScene(int s,bool flg){
		
		Debug.Log("SEN_Reset");
		
		// Only scenes 1 to 4 are handled; any other value returns before anything is reset.
		if(s<1||s>4) yield break;
		
		Sc = s;
		OBJ = GameObject.FindWithTag("MG");
		
		switch(Sc){
			case 2: E = OBJ.GetComponent<EventMG>();break;	//Event
			case 3: B = OBJ.GetComponent<BattleMG>();break;	//Battle
			case 1: F = OBJ.GetComponent<FieldMG>();break;	//Map
		}
		
		PN.ResetScene(Sc);
		A.Aset(false);
		StartCoroutine(A.Reset(false));

		// nowR = 3 makes the first line land in slot 0.
		for(int i=0;i<4;i++)Js[i].SetE(flg);

		nowR = 3;
		isEnd=true;
		yield return null;
		
		StartCoroutine(StackCtrl());

	}
	
	//Event
	public virtual IEnumerator StackCho(object ch) {
		while(!alive)yield return null;
		cho = (CHOobj)ch;
	}
	
	public virtual void Stack(SENobj sen) {
		// Sentences stacked while the controller is inactive are dropped.
		if(alive)stackStr.Add( sen);
	}

	public virtual void Activate(bool a){
		Debug.Log("SEN:Activate"+a);
		alive = a;
		PN.SetAlive( a);
		if(!a) A.Aset(false);
	}
	
	IEnumerator StackCtrl(){
		
		//初期化
		yield return null;
		Activate(true);
	
		
		while(alive){
			if(stackStr.Count != 0 && !cancel){
				isEnd=false;
				
				bool flg=false;
				// A type 0 sentence can start while the other channel still plays. nowR = 0 sends
				// it to slot 1 (channel 1) when channel 0 is busy. Other types wait until both
				// channels are idle and restart the chain.
				if(!isPlay[1]){
					if(stackStr[0].sentType == 0){
						flg = true;
						if(!isPlay[0]) nowR =3;
						else nowR = 0 ;
	
					}else if(!isPlay[0]){
						flg=true;
						nowR = 3;
						chain = 0;
						
					}
				}else if(!isPlay[0]&&stackStr[0].sentType == 0)flg=true;
				
				
				if(flg){
					four =false;
					sen = stackStr[0];
					int line=0;
	
					
					int leng = sen.tex.Length;
					if(sen.sentType == 2){
						Debug.Log("2blocks");
						
						// A type 2 sentence with fewer than two blocks is changed to type 1 in
						// place.
						if(sen.tex.Length <2){
							
							Debug.Log("....But there is only 1 block");
							sen.sentType = 1;
						}else{
							//two lines
							AudioClip se4 =null;
							if(sen.SE.Length != 0 ){
								if( line < sen.SE.Length ) {
									Debug.Log("SE"+line);
									se4 = sen.SE[line];
								}
							}
							
							nowR = Roll(nowR);
							StartCoroutine(Run(nowR,sen.tex[line],sen.sec[line],sen.color,false,chain,se4,false));
							line++;
							chain++;
							four = true;					
						}
					}
					while(line<leng&&!cancel){
						clear = false;
						
						//choice
						//IncaseBSentence's first line lasts too long  
						if(line > 2) four = false;		
						if( line != 0 && !four){
							// The pause is half the previous line's duration, for example 3 s
							// gives 1.5 s, or 1.5 s when that duration is 0. Setting clear or
							// cancel ends it early.
							float wait = sen.sec[line-1]/2;
							if(wait==0)wait =1.5f ;
							float t = 0f;
							while(t<1&& !clear && !cancel){
								t += Time.deltaTime/wait;
								yield return null;
							}
							clear = false;
						}else if(!isPlay[0]&&!isPlay[1] || four)yield return null;
						else yield return new WaitForSeconds(.4f);

						// If the target channel is still busy, line is not advanced, so the wait
						// repeats on the next pass.
						if(!isPlay[Roll(nowR)%2]&&!cancel){
							AudioClip se = null;
							if(sen.SE!=null) if(line < sen.SE.Length) se = sen.SE[line];
	
							if(sen.sentType != 2 || line != 1) Js[nowR].SetAlpha(.7f);
							
							nowR = Roll(nowR);
							bool last = line == leng-1;
							
							bool C =last && sen.choice;
							StartCoroutine(Run(nowR,sen.tex[line],sen.sec[line],sen.color,C,chain,se,last && !sen.choice));
							
							
							// touch is only true for a plain line that is not auto.
							touch = !C && !sen.auto;
							if(C){
								
								Debug.Log( sen.tex[line]);
								SetChoice();
								StartCoroutine( PN.Choice(false));
								repeatStr = cho.PNrepeatStr;
	
							}
							line++;
							chain++;
							
						}
					}
			
					keepWord = stackStr[0].keepWord;
					keepPara = stackStr[0].keepPara;		
					
					// A choice sentence stays at the queue head until both channels are idle and
					// any repeat text has played.
					if(sen.choice){
						while(isPlay[0]||isPlay[1])yield return null;
						yield return null;
						yield return null;
						
						while(repeat)yield return null;
						
					}
					
					stackStr.RemoveAt(0);
				}
			}else{
				// Display state resets only once both channels have gone quiet.
				if(!isPlay[0]&&!isPlay[1]){		
					chain = 0;
					nowR = 3;
					isEnd = true;
				}
			}
			yield return null;
		}
	}
	
	
	void SetChoice(){

		
		if(cho!=null)if(cho.updown.Length==0)cho.updown = new bool[2];
		// flg is true in battle, or in the guide scene when there are five repeat strings.
		bool flg = Sc==3 || (Sc==4 && cho.PNrepeatStr.Length == 5 );
		
		PN.PNtextSet( cho.PNstr , new float[]{0,cho.PNsec[0] ,0,cho.PNsec[1],0} ,cho.PNactive ,2,cho.Aset(flg));
		
	}	
	
	IEnumerator Run(int id,string tex,float sec,int col,bool choi,int ch,AudioClip se,bool next){
		
		isPlay[id%2] = true;


		Js[id].SetColor(textColor[col]);
		// Size grows with chain: at chain 2 the values are 32 and 16.
		StartCoroutine(Js[id].In(tex,sec,16+ch*8,8+ch*4));
		if(se)Son.SEplay(se,1);
		if(choi&&sec!=0)Js[id].Flashing(true);

		while(!Js[id].pass) yield return null;
		isPlay[id%2] = false;


		switch(Sc){
			case 2://Event
				if(cancel)yield break;
				if(choi){
					
					PN.timeout = true;
					// Two frames pass after the timeout before choiNum is read.
					yield return null;
					yield return null;

					Js[id].Flashing(false);
					if( choiNum < 2 ){
						id = Roll(id);
						// Repeat color is 1, or 2 for a color-2 sentence; ly4 overrides both with
						// 5.
						int c = 1;
						if(col == 2) c = 2;
						if(ly4) c = 5;
						Js[id].SetColor(textColor[c] );
						 
						StartCoroutine(Js[id].In( repeatStr[choiNum] ,Mathf.Max(1,CalcSec(repeatStr[choiNum])),32+ch*8,12+ch*4));

						repeat = true;
						while(!Js[id].pass) yield return null;
						repeat = false;
						
					}else if (choiNum==2){
						yield return new WaitForSeconds(.8f);
					}
					
					
					E.ChoiceResult(choiNum);
				}else if(next){
					Debug.Log("Next by SEN");
					E.Wait();
				}
				break;
				
			case 3://Battle
				if(choi && setSkill>=0){
					Debug.Log("SkillSet");
					id = Roll(id);
					SkillSet(id);
					repeat = true;
					while(!Js[id].pass) yield return null;
					repeat = false;
				}
				break;

			// In the field scene a choice line always ends with SkillSet, even when no skill is
			// pending.
			case 1://Map
				if(choi){
					id = Roll(id);
					SkillSet(id);
					repeat = true;
					while(!Js[id].pass) yield return null;
					repeat = false;
				}
				break;
				
			case 4://Guide
				if(choi){
					
					PN.timeout = true;
					yield return null;
					yield return null;

					
					if( choiNum < 2 ){
						id = Roll(id);
						Js[id].SetColor( textColor[1] );
						 
						StartCoroutine(Js[id].In( repeatStr[choiNum] ,1.5f,32+ch*8,12+ch*4));

						repeat = true;
						while(!Js[id].pass) yield return null;
						repeat = false;
						
					}					
					
				}
				break;
		}

	}
	
	
	/// <summary>
	/// Cycles 0→1→2→3→0. BackRoll goes the other way.
	/// </summary>
	int Roll(int i ){
		i++;
		if(i==4)i=0 ;
		return i;
	}
	int BackRoll(int i){
		i--;
		if(i<0)i=3;
		return i;
	}
	
	public virtual void AllClear(bool now){
		Debug.Log("AllClear"+now);
		int id2 = BackRoll(nowR);
		
		// The previous slot is always interrupted. The current slot is interrupted only if the
		// previous slot's channel is idle, now is set, or four is set.
		if(!isPlay[id2%2] || now || four ) Js[nowR].interrupt =true;
		Js[id2].interrupt = true;
		
	}


	public virtual void Chosen(int i){
		
		Debug.Log("SEN:"+ i +" by MG"+ Sc);
		
		switch(Sc){
			
			case 2://Event
				choiNum = i;
				
				// Choice 2 keeps the text, and Run then waits 0.8 s instead of showing a repeat.
				if( i!= 2) AllClear(true);
				
				break;
				
			case 3://Battle
				StartCoroutine(B.Chosen(i));
				if(setSkill >= 0){
					Debug.Log("B.SetSkill");
					B.SetSkill(i ,setSkill);
				}
				AllClear(true);
				break;
				
			case 1://Map
				if(setSkill >=0){
					F.SetSkill(i,setSkill);
					AllClear(true);
				}else
					StartCoroutine(F.Chosen(i));
				break;
				
			case 4://Guide
			Debug.Log("Guide:SEN:");
			
				AGuideMG ag = GameObject.FindWithTag("MG").GetComponent< AGuideMG>();
				
				// choiNum 5 matches no repeat branch in Run, so nothing is shown.
				if(ag.FLG)choiNum =i;
				else choiNum = 5;
				
				break;
		}
	}
	
	void SkillSet(int id){
		PlayerCtrl P = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>( );
		Js[id].SetColor( textColor[1]);
		StartCoroutine(Js[id].In(setSkillStr,.8f,32,12));
		Son.SEplay(P.SE[2],1);
		// Showing the name clears the pending skill, so it is displayed at most once.
		setSkillStr = string.Empty ;
		setSkill = -1 ;
	}
	
	
	public virtual void SkillNameSet(int sk){
		
		PlayerCtrl P = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>( );
		setSkill = sk ;
		// The skill name gets a fixed suffix and waits for the next choice line in battle or on
		// the field.
		setSkillStr = P.IL.GetSkillName( sk)+"を心得た。";
	}
	
	
	public virtual void ChangeY(float y){
		for(int i=0;i< Js.Length;i++){
			int po = i%2;
			// Even slots sit at y and odd slots 100 units lower, and all colors return to
			// textColor[0].
			Js[i].ChangeY(y-po*100);
			Js[i].T.color = textColor[0];
		}
		
		
	}

	public virtual IEnumerator Cancel(){
		cancel = true;
		PN.isEnd = true;
		AllClear(true);
		// Clearing twice, 0.3 s apart, also catches lines started in between; StackCtrl sees
		// cancel for 0.6 s in all.
		yield return new WaitForSeconds(.3f);
		AllClear(true);
		yield return new WaitForSeconds(.3f);
		
		cancel = false;
	}

	
	/// <summary>
	/// Duration grows by 1 s per 50 characters over a 0.8 s base: 25 characters give 1.3 s.
	/// </summary>
	public virtual float CalcSec(string str){ return (float) str.Length /50 + .8f;}
}
