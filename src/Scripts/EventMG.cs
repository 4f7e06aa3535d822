/*
 * Runs one drama event. SlaveStart takes the shared controllers from PlayerCtrl, instantiates the
 * drama prefab and resumes at the saved timeline and state. Next steps to the following state,
 * saves that position and then sends the state Run. When a timeline runs out, Next follows nextTL.
 * Other code drives it through Wait, ChoiceResult, Skip and End. The LVup flag holds Next back and
 * the IsDead flag stops it.
 */
using UnityEngine;
using System.Collections;

// 精神界のイベント（ドラマ）進行
[System.Serializable]
public class EventMG : MonoBehaviour {

	public PlayerCtrl PL;
	public JsPlayer P;
	public JsPlayerSub P2;
	public SentenceCtrl SEN;
	public SoundCtrl Son;
	public GraphicCtrl GrCt;
	public Bar shopBar;

	public GameObject stage;
	public string EventName;
	public TimelineCtrl[] TL_js;
	public int TL;
	public int now;

	public bool skip;
	bool wait;
	bool lvup;
	bool isDead;

	public virtual IEnumerator SlaveStart(PlayerCtrl js) {
		PL = js;
		P = js.P;
		P2 = js.P2;
		SEN = js.SEN;
		Son = js.Son;
		GrCt = js.GrCt;
		yield return null;

		//ドラマ読み込み（70はマップのランダムドラマ）
		GameObject drama = null;
		// Id 70 takes its prefab by name from PL.LY.R_List. Any other id loads
		// EventDrama/D{Layer}_{DramaId}, so layer 2 with id 5 loads D2_5.
		if (P2.DramaId == 70) {
			foreach (GameObject r in PL.LY.R_List)
				if (r.name == P2.DramaName) drama = r;
		} else
			drama = Resources.Load("EventDrama/D" + P2.Layer + "_" + P2.DramaId) as GameObject;
		EventName = drama.name;
		stage = Instantiate(drama) as GameObject;
		TL_js = stage.GetComponentsInChildren<TimelineCtrl>();
		//遭遇：敵はまだもや（スコープはBattleMGと同じ）
		if (P2.DramaId > 96)
			PL.EN.Run(2, P.SceneSub[1] >= 2 ? 2 : P2.BattleScope ? 1 : 0, P2.EnemyId);

		//進行中
		SetDramaEnd(3);
		JsDataManager.SaveSceneSub(P2);

		TL = P.EventTimeline;
		now = P.EventState;
		yield return null;
		while (!SEN.alive) yield return null;

		//セーブポイントかどうか
		if (TL == 0 && now == 0) {
			Debug.Log("NewEvent:" + EventName);
			P.SceneSub[0] = 0;	//ドラマの曲はまだ選ばれていない
		} else
			now--;
		// Next raises now before using it. A saved 4 becomes 3 here and then runs 4 again, and a
		// new event starts at state index 1.
		ImgSound();
		StartCoroutine(Next());
	}

	public virtual IEnumerator Next() {
		while (lvup) yield return null;
		if (isDead) yield break;
		wait = false;
		now++;
		// A finished timeline that is not marked end jumps to nextTL, and an end timeline just
		// stops.
		if (now >= TL_js[TL].state.Length) {
			if (!TL_js[TL].end) ChangeTL(TL_js[TL].nextTL);
			yield break;
		}

		//セーブ
		P.EventState = now;
		P.EventTimeline = TL;
		JsDataManager.SaveScene(P);

		TL_js[TL].state[now].SendMessage("Run");
	}

	public virtual void ChangeTL(Transform j) {
		// Setting now to 0 makes Next run index 1 of the new timeline.
		TL = System.Array.IndexOf(TL_js, j.GetComponent<TimelineCtrl>());
		now = 0;
		ImgSound();
		StartCoroutine(Next());
	}

	//文章が終わったら次へ
	public virtual void SetWait(bool on) {
		wait = on;
	}

	public virtual void Wait() {
		// Advances only if SetWait(true) came after the last Next, because Next clears the flag.
		if (!wait) return;
		StartCoroutine(Next());
	}

	public virtual void ChoiceResult(int i) {
		Debug.Log("Chosen!!" + i);
		TL_js[TL].state[now].GetComponent<E_Choice>().Result(i);
	}

	//スキップ先へ
	public virtual IEnumerator Skip() {
		Transform to = TL_js[TL].skipTo;
		PL.SkipButton(false);
		// With no skipTo nothing more happens. Otherwise the state may handle Skip, and one frame
		// passes before the jump.
		if (!to) yield break;
		TL_js[TL].state[now].SendMessage("Skip", SendMessageOptions.DontRequireReceiver);
		yield return null;
		ChangeTL(to);
	}

	//bgm・背景
	public virtual void ImgSound() {
		TimelineCtrl tl = TL_js[TL];
		skip = tl.skipTo;
		if (tl.img) GrCt.Set(tl.img, tl.bgcolor, 0, Vector3.zero, 1);
		if (tl.bgm) StartCoroutine(Son.BGMplay(tl.bgm, false, tl.volume, !tl.noLoop));
	}

	//終了
	public virtual void End(int sceneMG, int dramaId, int sub, int EndFlg, int BattleType) {
		Debug.Log("EventEnd:" + sceneMG);
		// Clears the saved position, stores the scene arguments and leaves the scene change to
		// PL's coroutine.
		SetDramaEnd(EndFlg);
		P.EventState = 0;
		P.EventTimeline = 0;
		P.SceneSub[3] = sub;
		P.SceneSub[1] = BattleType;
		P2.MG = sceneMG;
		P2.DramaId = dramaId;
		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneSub(P2);
		PL.StartCoroutine(PL.ChangeScene());
	}

	void SetDramaEnd(int flg) {
		// Ids at or past the layer's end-flag array length are not recorded.
		if (P2.DramaId < P2.GetDramaEnd(P2.Layer).Length)
			P2.SetDramaEnd(P2.Layer, P2.DramaId, flg);
	}

	public virtual void DestroyMG(bool battle) {
		if (!battle && PL.EN) Destroy(PL.EN.gameObject, 0.2f);
		Destroy(stage);
		Destroy(gameObject, 1.2f);
	}

	public virtual void IsDead() {
		isDead = true;
	}

	public virtual void LVup(bool on) {
		lvup = on;
	}

	public virtual void Main() {}
}
