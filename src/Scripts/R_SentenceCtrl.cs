/*
 * Shows text in blocks of three Text lines, each block with an optional backing Image: the lines
 * fade in one after another, stay until a touch or a timer, then fade out. Run drives one block,
 * and WaitNext runs beside it to tell R_EventMG to advance or to report a choice. Trans and Brans
 * do the alpha fades. The per-block flags play, touch, appear and auto are shared by all these
 * coroutines and by TouchPanel, which sets touch from UI input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class R_SentenceCtrl : MonoBehaviour {
	public	Text[] Tex;
	public	Image[] TexBack;
	public	bool[] play;
	public	bool[] touch;
	public	bool[] appear;
	public	bool[] auto;
	public	Color[] texColor;
	public	Color[] bacColor;
	public	bool choiceEnd;
	public	int choiBlo;
	R_EventMG MG;

	public	void Start(){
		MG = GameObject.FindWithTag("MG").GetComponent<R_EventMG>();
	}
	public	IEnumerator Run(int bl,string[] str,float tra,float wait,int col,bool Tbac,int bcol,float next,int choi){
		// A new Run on a block that is still playing waits here until the earlier run clears play.
		while(play[bl]){
			yield return null;
			Debug.Log("sus:"+bl);
		}
		play[bl]=true;
		bool choiP=(choi==0)||(choi==1);
		appear[bl]=false;
		touch[bl]=false;
		// A next of zero means the block waits for a touch; any other value makes it advance on
		// its own.
		auto[bl]=!(next==0);
		StartCoroutine(WaitNext(bl,next,choi));
		// Zero durations are replaced by a tiny value so the divisions below never divide by zero.
		if(tra==0)tra=0.001f;
		if(wait==0)wait=0.001f;
		// Block bl owns Tex[bl*3] to Tex[bl*3+2], so block 2 uses Tex[6], Tex[7] and Tex[8].
		int line=bl*3;
		int i=line;
		float oa=0.6f;
		if(Tbac){
			if(next!=0)oa=1;
			TexBack[bl].color=bacColor[bcol];
			StartCoroutine(Brans(bl,true,tra,oa));
		}
		float t;
		float tsec;
		while(i<line+3){
			tsec=tra/(3-i%3);
			// With tra 1.2, the first line takes 0.33s and later lines take 1.2s; after a touch in
			// manual mode, the second takes 0.5s and the third 1.0s.
			if(i%3==0||(touch[bl]&&!auto[bl]))tsec/=1.2f;else tsec=tra;
			Tex[i].color=texColor[col];
			Tex[i].text=str[i-line];
			t=0;
			// Trans is not started for an empty line, so when the empty line is the third one,
			// appear is set here instead.
			if(Tex[i].text==string.Empty){
				t=1;
				appear[bl]=i%3==2;
			}else	StartCoroutine(Trans(bl,i,true,tsec));
			while(t<1){
				t+=Time.deltaTime/tsec;
				yield return null;
				if(touch[bl]&&!auto[bl]){
					t=1;touch[bl]=false;
				}
			}
			i++;
		}
		while(!appear[bl])	yield return null;
		touch[bl]=false;
		if(!auto[bl]){
			// For choices 0 and 1, the backing becomes clickable and moves to the front.
			if(choiP){
				TexBack[bl].raycastTarget=true;
				TexBack[bl].GetComponent<RectTransform>().SetAsLastSibling();
			}
			if(Tbac){
				Color c=TexBack[bl].color;
				c.a=1;
				TexBack[bl].color=c;
			}
			while(!touch[bl])	yield return null;
		}else{
			t=0;
			while(t<1){
				t+=Time.deltaTime/wait;
				yield return null;
			}
		}
		//消えて行くとき
		appear[bl]=false;
		t=0;
		i=line;
		yield return null;
		yield return null;
		// The else pairs with the inner if: in a choice, the chosen block fades out over 2.4s and
		// the others over 0.01s.
		if(choiP)if(bl!=choiBlo)tra=0.01f;
		else	tra=2.4f;
		if(Tbac)StartCoroutine(Brans(bl,false,tra,1));
		while(i<line+3){
			// With tra 1.2, the three lines fade out over 0.8s, 0.48s and about 0.34s.
			tsec=tra/(i%3+1.5f);
			t=0;
			if(Tex[i].text==string.Empty)	t=1;
			else	StartCoroutine(Trans(bl,i,false,tsec));
			while(t<1){
				t+=Time.deltaTime/tsec;
				yield return null;
				if(touch[bl]&&!auto[bl]&&(bl!=choiBlo)){
					t=1;touch[bl]=false;
				}
			}
			i++;
		}
		play[bl]=false;
	}
	public	IEnumerator WaitNext(int bl,float sec,int choice){
		if(sec!=0){
			float t=0;
			while(t<1){
				t+=Time.deltaTime/sec;
				yield return null;
			}
		}else{
			while(!appear[bl])	yield return null;
			while(appear[bl])	yield return null;
		}
		if(choice==-1)	MG.Next();
		else{
			if(choice==2)	yield break;
			// Only the first choice block to get here takes effect: it becomes choiBlo, and the
			// other blocks get touch so that they fade quickly.
			if(choiceEnd)	yield break;
			choiceEnd=true;
			Debug.Log("C:true"+choice);
			choiBlo=bl;
			for(int i=0;i<5;i++){
				TexBack[i].raycastTarget=false;
				touch[i]=(i!=bl);
			}
			yield return new WaitForSeconds(0.7f);
			choiceEnd=false;
			Debug.Log("C:false"+choice);
			MG.ChoiceResult(choice);
		}
	}
	public	IEnumerator Trans(int bl,int i,bool FI,float sec){
		float t=0;
		float a;
		while(t<1){
			t+=Time.deltaTime/sec;
			// A touch doubles t each frame, which cuts the fade short.
			if(touch[bl]&&!auto[bl]&&(bl!=choiBlo))	t*=2;
			a=t;
			if(!FI)	a=1-a;
			Color c=Tex[i].color;
			c.a=a;
			Tex[i].color=c;
			yield return null;
		}
		// appear turns true only after the third line has faded in.
		appear[bl]=FI&&(i%3==2);
	}
	public	IEnumerator Brans(int i,bool FI,float sec,float aa){
		float t=0;
		float a;
		while(t<1){
			t+=Time.deltaTime/sec;
			if(touch[i]&&!auto[i]&&(i!=choiBlo)){
				t*=2;
				Debug.Log("Back>fasten:"+i);
			}
			// aa is the full alpha: fading in ends at aa, and fading out starts from it.
			if(FI)	a=t*aa;
			else	a=aa-aa*t;
			Color c=TexBack[i].color;
			c.a=a;
			TexBack[i].color=c;
			yield return null;
		}
	}
	public	void TouchPanel(int i){
		// Index 5 means a touch on every block at once, which is ignored while R_EventMG is in a
		// choice.
		if(i==5){
			if(MG.choice)	return;
			for(int a=0;a<5;a++)	touch[a]=true;
		}else	touch[i]=true;
	}
}
