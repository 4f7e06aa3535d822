using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class PanelCtrl : MonoBehaviour{
	public Abutton A;
	public SentenceCtrl SEN;
	
	/// <summary>
	/// Code of the drag direction whose arrow animation is running (1 right, 3 left, 2 up, 4 down,
	/// -1 none); it keeps Choice from starting the same animation again every frame while the drag
	/// is held.
	/// </summary>
	public int  ArrowNow;
	/// <summary>
	/// Code of the direction whose Arrow animation finished, using the same codes as ArrowNow, with
	/// 5 set on timeout; ChoiceEnd accepts a touch only when its argument matches this value,
	/// unless it is 0 or noP is set.
	/// </summary>
	public int  ArrowDone;
	public RectTransform[] PN;
	public Image[]  PNimg;
	public Text[]   PNtex;
	public RectTransform[] PNtexR;
	/// <summary>
	/// Indexed 1 to 4 by Choice, so the array passed to PNtextSet needs at least five entries.
	/// </summary>
	public float[]  appearSec;
	public bool noP;
	
	/// <summary>
	/// Panels flagged false are drawn in the reddish text and dark image colours when reset, and in
	/// scene 3 choosing one makes both panels vanish instead of highlighting it.
	/// </summary>
	public bool[] active;
	public int Sc;
	public FieldMG FL;
	
	/// <summary>
	/// Only entries 1 and 3 are read, as the text and image colours of an inactive panel.
	/// </summary>
	private Color[] colors = new Color[]{
		new Color(1.0f,  1.0f,  1.00f, 0.7f),
		new Color(0.95f, 0.65f, 0.65f, 0.9f),
		new Color(1.0f,  1.0f,  1.00f, 0.8f),
		new Color(0.15f, 0.15f, 0.15f, 0.5f)
	};
	
	// Statement 
	public bool timeout;
	public bool choiceoff;
	public bool isEnd;
	public bool alive;
	
	public virtual void Start(){
		alive =true;
	}
	
	public virtual void SetAlive(bool a){
		Debug.Log("PNalive:"+a);
		alive =a;
	}
	
	/// <summary>
	/// Scene code 1 also takes its field manager from the sentence controller; every scene code
	/// selects a different branch in ChoiceEnd.
	/// </summary>
	public virtual void ResetScene(int s){
		Sc = s;
		if(Sc==1){
			FL = SEN.F;
		}		
	}
	
	/// <summary>
	/// Zero scale hides the panel until Arrow grows it. The text x offset is 200 for panel 0 and
	/// -200 for panel 1, which puts the two labels on opposite sides.
	/// </summary>
	public virtual void ResetPanel(int i){
		PN[i].localScale    = Vector3.zero;
		PN[i].anchoredPosition = Vector2.zero;
		PN[i].localPosition = new Vector3(PN[i].localPosition.x, PN[i].localPosition.y, 0);
		PN[i].eulerAngles   = new Vector3(PN[i].eulerAngles.x,   PN[i].eulerAngles.y,   0);
		PNtexR[i].anchoredPosition = new Vector2(200-400*i,      0);	
		if(active[i]==false){
			PNtex[i].color = colors[1];
			PNimg[i].color = colors[3];
		}else{
			PNimg[i].color = new Color(1.0f,1.0f,1.0f,0.0f);
			PNtex[i].color = new Vector4(1.0f,1.0f,1.0f,0.0f);
		}
	}
	
	/// <summary>
	/// Only the first two strings are copied, so Btex needs at least two entries; arrays are kept
	/// by reference, not copied.
	/// </summary>
	public virtual void PNtextSet(string[] Btex, float[] Bsec, bool[] act, int Atype, bool[] Aact){
		appearSec = Bsec;
		active = act;
		for(int i =0; i <=1; i++) PNtex[i].text = Btex[i];
		A.ArrowSet(Aact, Atype);
	}
	
	// Main control
	public virtual IEnumerator Choice(bool field){
		while(!alive) yield return null;
		yield return null;
		// When field is true, drag states are ignored and ChoiceEnd accepts any touch.
		noP     =field;
		isEnd   =false;		
		timeout =false;
		A.Aset(true);
		choiceoff = true;
		
		while(!timeout){
			yield return null;
			// Re-arming runs on the first frame and whenever the arrow reports reset: both codes
			// are cleared and every panel with text is hidden again. Unless noP is set, it then
			// waits until the arrow leaves reset, so that the reset case below does not re-arm
			// again at once.
			if(choiceoff==true){
				ArrowDone = -1;
				ArrowNow=-1;
				for(int i=0; i<2; i++)if(PNtex[i].text!=string.Empty){
					ResetPanel(i);
					StartCoroutine(LetterSet(i, 0.1f));
				}
				if(!noP){
					while(A.state==Astate.reset) yield return null;
				}
				choiceoff  = false;
			}
			if(isEnd) yield break;
			if(!noP){
				// Drag directions map to Arrow indexes as right to 0, left to 1, up to 3 and down
				// to 4, each with its own appearSec slot. continue skips re-launching while that
				// direction is running or finished.
				switch(A.state){
				case Astate.dragR:
					if(ArrowDone==1||ArrowNow==1){
						continue;
					}
					ArrowNow = 1;
					StartCoroutine(Arrow( 0 , appearSec[1]));
					break;
				case Astate.dragL:
					if(ArrowDone==3||ArrowNow==3){
						continue;
					}
					ArrowNow = 3;
					StartCoroutine(Arrow( 1 , appearSec[3]));
					break;
				case Astate.dragU:
					if(ArrowDone==2||ArrowNow==2){
						continue;
					}
					ArrowNow = 2;
					StartCoroutine(Arrow( 3 , appearSec[2]));
					break;
				case Astate.dragD:
					if(ArrowDone==4||ArrowNow==4){
						continue;
					}
					ArrowNow = 4;
					StartCoroutine(Arrow( 4 , appearSec[4]));
					break;
				case Astate.reset:
					choiceoff = true;
					break;
				}
			}
			if(timeout==true) {break;}
		}
		
		// Time is up processing
		Debug.Log("TO");			
		// Code 5 marks the timeout, so a later ChoiceEnd(5) passes the ArrowDone check.
		ArrowDone = 5;
		StartCoroutine (A.Chosen(5));	
	}

	
	/// <summary>
	/// Indexes 0 and 1 grow a visible panel, while 3 and 4 have no panel and only wait out sec. The
	/// animation stops early without setting ArrowDone if the choice is re-armed, ended or made not
	/// alive.
	/// </summary>
	private IEnumerator Arrow(int i, float sec){	
		
		if(i<2)StartCoroutine(LetterFloat(i,sec));
		float t = 0.0f;
		float u = 0.0f;
		while(sec != 0 && t < 1.0f){			
			t += Time.deltaTime / sec;
			// Panel Floating
			if(i<2){
				// A fifth-power ease keeps the panel tiny most of the way: at t=0.5, u is about
				// 0.031 and alpha about 0.025, and it reaches full size only at t=1. With sec 0
				// the loop is skipped and the final state applies at once.
				u = Mathf.Min (Mathf.Pow(t,5),1);				
				PN[i].localScale=new Vector3(u,u,1);
				Color ic = PNimg[i].color;
				ic.a = u*0.8f;
				PNimg[i].color = ic;
			}
			yield return null;
			if(choiceoff||isEnd||!alive) yield break;
		}
		switch(i){
		case 0:	
			PN[i].localScale=new Vector3(1,1,1);
			PNtex[0].color=new Vector4(1,1,0.35f,1);
			PNimg[0].color=new Vector4( 0.8f, 0.8f, 0.45f,0.8f);
			ArrowDone=1;
			break;
		case 1:	
			PN[i].localScale=new Vector3(1,1,1);
			PNtex[1].color=new Vector4( 0.35f,0.7f,1,1 );
			PNimg[1].color=new Vector4( 0.45f, 0.55f, 0.85f, 0.8f );
			ArrowDone=3;
			break;
		case 3: ArrowDone=2;break;
		case 4: ArrowDone=4;break;
		}
	}
	
	// Touching END
	public virtual bool  ChoiceEnd(int b){	
		Debug.Log("PN:"+b);	
		// b==0 and noP bypass the arrow check. Otherwise the touch must match the finished
		// direction.
		if(b==0 || noP==true || b==ArrowDone){
			isEnd = true;
			A.Aset(false);
			// Converts a direction code to a choice index: 1 to panel 0, 3 to panel 1, 5 (timeout)
			// to 2, 2 (up) to 3, 4 (down) to 4, and 0 to 5. A b outside 0 to 5 throws here.
			int[] f = new int[6]{5,0,3,1,4,2};
			int i = f[b];
			
			switch(Sc){
			case 2:
				switch(i){
				case 3: StartCoroutine (PanelAttack());
						break;
				case 2:
						StartCoroutine (PanelTimeOut());
						Debug.Log("TimeOut return");
						break;
				case 4:
						AllVanish(0.5f);
						break;
				case 5: 
						Debug.LogError("unexpected!!");
						break;
				default: 
						ChosenVanish(i);
						break;
				}
				SEN.Chosen(i);
				break;
			case 3:
				switch(i){
				case 0: 
				case 1:
						if(!active[i]){
							AllVanish(0.2f);
						}else{
							ChosenVanish(i);
						}
						break;
				default:
						if(i==3) A.attack = true;
						AllVanish(0.6f); 
						break;
				}
				SEN.Chosen(i);
				break;
			case 1:
				if(i<=1)AllVanish(0.8f);
				// A choice of 5 re-enables the arrow, which was disabled above, while the sentence
				// controller still receives it.
				if(i==5)A.Aset(true);
				SEN.Chosen(i);
				
				break;
			case 4:
				Debug.Log ("Guide:PN:");
				if(i<=1){
					ChosenVanish(i);
				}else{
					AllVanish(0.8f);
				}
				// Assumes an object tagged MG carrying AGuideMG exists in the guide scene.
				AGuideMG g =GameObject.FindWithTag("MG").GetComponent<AGuideMG>();
				g.choiceEnd=true;
				g.choice = i;
				SEN.Chosen(i);
				break;
			default:
				if(i<=1){
					// The panel not chosen fades its text over 0.6 s, and its image is cleared
					// immediately because sec is 0.
					StartCoroutine(LetterVanish(1-i,0.6f));
					StartCoroutine(PanelVanish (1-i,0));
				}else{
					AllVanish(0.8f);
					Debug.Log("Erase");
				}
				GameObject titlemg = GameObject.Find("TitleMG");
				if(titlemg)titlemg.GetComponent<TitleMG>().Chosen(i);
				break;
			}
			return true;
		}
		return false;
	}
	
	// Vanish While Choosing Action
	public virtual void AllVanish(float t){
		// The image fades starting half of t later than the text, for example text over 0.8 s and
		// image after a 0.4 s delay.
		for(int i =0; i<2; i++){
			StartCoroutine(LetterVanish(i,t));
			StartCoroutine(PanelVanish (i,t/2));	
		}
	}
	/// <summary>
	/// p must be 0 or 1; the other panel fades faster, and the chosen panel's image lingers 0.5 s
	/// while its text grows.
	/// </summary>
	public virtual void ChosenVanish(int p){
		StartCoroutine(LetterChosen(p));
		StartCoroutine(LetterVanish(1-p,0.3f));
		StartCoroutine(PanelVanish (1-p,0.1f));
		StartCoroutine(PanelVanish (p,0.5f));
	}

	
	private IEnumerator PanelAttack(){
		Debug.Log("PN:Attack");
		Vector3[] pos   = new Vector3[2];
		float[]   r     = new float[2];
		Vector3[] linePos = new Vector3[2];
		for(int i =0; i<2; i++){
			// Panel 0 spins at -1200 and panel 1 at +1200 degrees per second while both shrink to
			// nothing over 0.4 s.
			r[i] = -1200 + i*2400;
			linePos[i] = PN[i].localPosition;
			pos[i] = new Vector3( 80-160*i, Screen.height*(0.7f-A.Y), 0);
			PNimg[i].color = new Color(0.9f,0,0);
			int j = 0;
			Color oc = PNtex[i].color;
			oc.a   = j;
			PNtex[i].color   = oc;
		}

		float t = 0.0f;
		while(t<1.00f && alive){
			t+=Time.deltaTime*2.5f;
			for(int i=0; i<PN.Length; i++){
				PN[i].localPosition = Vector3.Lerp(linePos[i],pos[i],t);
				PN[i].Rotate(new Vector3(0,0,r[i])*Time.deltaTime);
				PN[i].localScale = new Vector3( 1-t, 1-t, 1);				
			}
			yield return null; 
		}
		
		for(int i =0; i<PN.Length; i++){
			int j = 0;
			Color oc = PNimg[i].color;
			oc.a   = j;
			PNimg[i].color   = oc;
		}
	}
	
	// Panel Vanish Action After Choice
	private IEnumerator PanelVanish(int i, float sec){
		Debug.Log ("PN:vanish");
		// With sec 0, or an already transparent image, alpha is set to 0 at once. Otherwise the
		// fade waits sec seconds, then fades from the current alpha to 0 over another sec seconds.
		if(sec!=0)if(PNimg[i].color.a != 0){
			yield return new WaitForSeconds (sec);
			float old = PNimg[i].color.a;
			float t = 0.0f;
			while(t < 1.00f && alive){
				Color pc = PNimg[i].color;
				pc.a  = (old-t*old);
				PNimg[i].color = pc;
				yield return null;
				t+=Time.deltaTime/sec;
			}
		}
		int j = 0;
		Color oc = PNimg[i].color;
		oc.a   = j;
		PNimg[i].color   = oc;
	}
		
	// Panel Vanish Action After Time-out Action
	private IEnumerator PanelTimeOut(){
		Debug.Log("PN:TimeOut");
		Color[] oc= new Color[2];
		bool[]  flg= new bool[2];
		for(int i=0; i<2;  i++){ 
			oc[i]  = PNimg[i].color;
			// Panels that were already invisible are left out of the grey fade so they do not
			// reappear.
			if(oc[i].a == 0)flg[i]=true;
		}
		GameObject heart = GameObject.FindWithTag("Heart");
		StartCoroutine(heart.GetComponent<EmotionCtrl>().HeartVanish());
		float t=0.0f;
		while(t<1){
			t+=Time.deltaTime/0.5f;
			for(int i=0; i<2;i++){ 
				if(!flg[i])PNimg[i].color = Color.Lerp (oc[i], new Color(0.2f,0.2f,0.2f,0.8f),t);
			}
			yield return null;
		}
		AllVanish (0.3f);
	}
	
	// Character Appearance Action
	private IEnumerator LetterSet(int i, float sec){
		float t=0;
		PNtexR[i].anchoredPosition = new Vector2( 200-400*i, 0);
		Vector3 osc = PNtexR[i].localScale;
		float   oa  = PNtex[i].color.a;
		for(t=0.0f;t<1;){
			t+=Time.deltaTime/sec;
			// Shrinks the label toward 0.7 and moves its alpha toward 0.5 over sec seconds. This
			// is the idle look that LetterFloat raises from.
			PNtexR[i].localScale = Vector3.Lerp (osc, new Vector3(0.7f,0.7f,0), t);
			Color tc = PNtex[i].color;
			tc.a = Mathf.Lerp (oa, 0.5f, t); 
			PNtex[i].color = tc;
			yield return null;
		}	
	}
	
	private IEnumerator LetterFloat(int i, float sec){
		if(choiceoff || !alive) yield break;
		if(sec!=0){
			for(float t=0;t<1;){
				t=t+Time.deltaTime/sec;
				Color tc = PNtex[i].color;
				// Alpha rises 0.5 to 0.8 and scale 0.7 to 1 over sec, matching LetterSet's end
				// state. An interrupted float leaves the label partway.
				tc.a = 0.5f + t*0.3f;
				PNtex[i].color = tc;
				PNtexR[i].localScale = new Vector3(0.7f+0.3f*t, 0.7f+0.3f*t,0);
				yield return null;
				if(choiceoff||isEnd||!alive) yield break;
			}
		}
		PNtexR[i].localScale = Vector3.one;
		Color c = PNtex[i].color;
		c.a = 0.8f;
		PNtex[i].color = c;				
	}
	
	private IEnumerator LetterChosen(int i){
		float t=0;
		// on Chosen:font big
		while(t<1 && alive){
			t+=Time.deltaTime / 0.24f;
			PNtexR[i].localScale = Vector3.Lerp (Vector3.one, new Vector3(1.4f,1.4f,1), t);
			Vector2 p = PNtexR[i].anchoredPosition; p.y = t*30;
			PNtexR[i].anchoredPosition = p;
			// Alpha is 1 at t=0.5 and 0.25 at t=1, then forced to 0 after the 0.24 s grow.
			Color c = PNtex[i].color; c.a = 1-(t-0.5f)*1.5f;
			PNtex[i].color = c;			
			yield return null;
		}
		Color cr = PNtex[i].color;
		cr.a=0;
		PNtex[i].color=cr;
	}
	
	private IEnumerator LetterVanish(int i, float sec){
		if(sec!=0){
			float t = 0;
			while(t < 1 && alive){
				t+=Time.deltaTime/sec;
				// Alpha falls from 0.8 and the label flattens vertically to zero height over sec
				// seconds. With sec 0, only the final zero state is applied.
				Color c = PNtex[i].color; c.a =0.8f-0.8f*t;
				PNtex[i].color = c;
				Vector3 sc = PNtexR[i].localScale;sc.y = 1-(t);
				PNtexR[i].localScale= sc;
				yield return null;
			}
		}
		Color cl = PNtex[i].color; cl.a = 0;
		PNtex[i].color = cl;
		Vector3 scl = PNtexR[i].localScale;scl.y = 0;
		PNtexR[i].localScale= scl;
	}
}
