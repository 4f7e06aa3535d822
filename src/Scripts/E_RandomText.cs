/*
 * Shows one line, or a pair of lines, from text through the SentenceCtrl on "TextLayer". Effect
 * first sends ChangeText so handlers such as F_EnemyName can call Tchange. It then pads wait and
 * picks an index by layer or at random. Once the text layer is idle, it stacks the sentence and
 * sets EventMG to wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class E_RandomText : MonoBehaviour {
	//SoloTalk
	public bool byLayer;
	public bool by2line;
	//Sentence
	public int sentType;
	public string[] text;
	string[] QT;
	public int textColor;
	public float[] wait;
	public int[] keepWordNo;
	public string[] __keepWordText;
	public bool auto;

	//=================================Debug==================================================
	public virtual void Start () {
		if (byLayer && by2line) {Debug.LogError ("Unpermitted!!"+transform.parent.name);}
	}
	public virtual void Run () {
		StartCoroutine (Effect ());
	}
	public virtual IEnumerator Effect () {
		// QT refers to the same array as text, so Tchange replacements also change text.
		QT = text;
		SendMessage ("ChangeText", SendMessageOptions.DontRequireReceiver);
		yield return null;

		SentenceCtrl Sen = GameObject.FindWithTag ("TextLayer").GetComponent<SentenceCtrl> ();
		SENobj ob = new SENobj();
		ob.NoChoice (sentType,auto, textColor);

		int no;

		// A wait array shorter than text is replaced by one of text's length filled with wait[0],
		// or with 0 when wait is empty.
		if (wait.Length < text.Length) {
			float sec = 0;
			if(wait.Length != 0)sec=wait[0];
			wait = new float[text.Length];
			for(int i=0;i<wait.Length;++i){
				wait[i] = sec;
			}
		}
		if (byLayer) {
			no = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>().P2.Layer;
		}else{
			no = Random.Range (0, QT.Length);
		}
		if (by2line) {
			no/=2;
			no*=2;
			ob.tex = new string[]{QT [no],QT [no+1]};
			ob.sec = new float[]{wait [no],wait [no+1]};
		} else {
			ob.tex = new string[]{QT [no]};
			ob.sec = new float[]{wait [no]};
		}
		// keepWord is set only when keepWordNo has an entry at the chosen index.
		if(keepWordNo.Length>no)ob.keepWord = new int[]{keepWordNo[no]};

		//暗転が明けるまで待つ
		while (!Sen.isEnd) {
			yield return null;
		}
		Sen.Stack (ob);
		Sen.OBJ.GetComponent<EventMG>().SetWait(true);
	}
	public virtual void Tchange(string[] T){
		Debug.Log ("Tchange" + T [1]);
		for(int i=0; i<QT.Length; ++i){
			QT[i] = QT[i].Replace(T[0],T[1]);
		}
	}

	public virtual void Main(){
	}
}
