/*
 * Shows the question in text slot 0 and the two answers in slots 3 and 4. Result then activates
 * the chosen entry among its RectTransforms and sends it Run.
 */
using UnityEngine;
using System.Collections;

// 現実界イベントの選択肢（問い＋二択、答えの枝は子に非表示で置く）
public class R_Choice : MonoBehaviour {

	public string[] question;
	public string[] answer;
	public RectTransform[] Choice;

	public virtual void Run() {
		R_EventMG MG = GameObject.FindWithTag("MG").GetComponent<R_EventMG>();
		R_SentenceCtrl SEN = MG.SEN;
		// Inactive children are included so that the hidden branches are found.
		Choice = transform.GetComponentsInChildren<RectTransform>(true);

		MG.Choice(true);
		StartCoroutine(SEN.Run(0, question, 1f, 1f, 0, true, 0, 0, 2));
		for (int i = 0; i < 2; i++)
			StartCoroutine(SEN.Run(3 + i, new string[] { string.Empty, string.Empty, answer[i] }, 1f, 1f, 0, true, 0, 0, i));
	}

	public virtual void Result(int i) {
		Choice[i].gameObject.SetActive(true);
		Choice[i].SendMessage("Run");
	}

	public virtual void Main() {}
}
