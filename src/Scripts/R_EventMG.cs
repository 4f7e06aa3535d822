/*
 * Plays a story event as a list of timelines, each holding an ordered set of states, and keeps the
 * player's position in them in save data. Awake loads the save and the drama prefab chosen by
 * DramaId. Start resumes from the saved timeline and state. Next moves through the states, saving
 * before each one runs, and jumps to the next timeline at the end. End clears the position and
 * moves on to a game-over or dream sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[Serializable]
public class R_EventMG : MonoBehaviour {

    public JsPlayer P;
    public JsPlayerSub P2;
    public R_SentenceCtrl SEN;
    public SoundCtrl Son;
    public R_GraphicCtrl GrCt;

    public int TL;
    public int now;

    public bool choice;
    public R_TimelineCtrl[] TL_js;

    // Use this for initialization
    public void Awake() {

        JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
        P = JsDataManager.LoadPlayer(G.UsingSlot);
        P2 = JsDataManager.LoadPlayerSub(G.UsingSlot);

        // Every R_TimelineCtrl under the prefab becomes one timeline, and TL indexes this array.
        GameObject stage = Instantiate(Resources.Load("R_EventDrama/RD" + P2.DramaId)) as GameObject;
        TL_js = stage.GetComponentsInChildren<R_TimelineCtrl>();

        TL = P.EventTimeline;
        now = P.EventState;
    }

    public IEnumerator Start() {

        yield return null;
        ImgSound();

        //セーブポイントかどうか
        if (TL == 0 && now == 0)
            Debug.Log("NewEvent");
        else
            now--;

        Next();
    }

    public void Next() {
        now++;
        // After the last state, the timeline's nextTL decides where play goes.
        if (now == TL_js[TL].state.Length) {
            ChangeTL(TL_js[TL].nextTL);
            return;
        }

        //セーブ
        P.EventState = now;
        P.EventTimeline = TL;
        JsDataManager.SaveScene(P);

        // The position is saved before the state runs, so a reload starts at this state.
        TL_js[TL].state[now].SendMessage("Run");
    }

    public void ChangeTL(Transform j) {
        // The sibling index is used as the array index, so timeline objects need to sit in the
        // same order as TL_js.
        TL = j.GetSiblingIndex();
        // With now = 0, Next raises it to 1 before running a state, so the first state run is
        // index 1. A new event starts the same way.
        now = 0;
        ImgSound();
        Next();
    }

    public void ChoiceResult(int i) {
        Debug.Log("Chosen!!" + i);
        Choice(false);

        // The current state has to carry an R_Choice for the result to reach it.
        TL_js[TL].state[now].GetComponent<R_Choice>().Result(i);
    }

    public void Choice(bool t) {
        //選択肢表示
        if (t)
            SEN.TouchPanel(5);

        choice = t;
    }

    //bgm・背景・キャラ
    public void ImgSound() {
        StartCoroutine(Son.BGMplay(TL_js[TL].bgm, false, TL_js[TL].volume, TL_js[TL].bgmLoop, false, false));

        // Layer 0 gets only the background colour and no image; layer 1 gets the timeline's main
        // image, colour and scale.
        StartCoroutine(GrCt.Set(0, null, TL_js[TL].backclr, 0, true, 1f));
        StartCoroutine(GrCt.Set(1, TL_js[TL].mainimg, TL_js[TL].mainclr, 0, true, TL_js[TL].mainscale));

    }

    //終了
    public void End(int type) {
        Debug.Log("End");
        P.EventState = 0;
        P.EventTimeline = 0;

        // Only types 1 and 4 save anything or leave. For other values, the reset position stays in
        // memory only.
        switch (type) {
            //ゲームオーバー
            case 1:
                // This save is loaded by P.Id, not by the slot in use.
                JsPlayerR PR = JsDataManager.LoadPlayerR(P.Id);

                PR.DeadText = "EVENT";
                P2.MG = 6;

                JsDataManager.SaveScene(P);
                JsDataManager.SaveSceneSub(P2);
                JsDataManager.SaveSceneR(PR);
                SceneManager.LoadScene("Reality");
                break;

            case 4:
                GameObject obj = Instantiate(Resources.Load("Effect/Dream")) as GameObject;
                Dream js = obj.GetComponent<Dream>();
                P2.MG = 4;
                JsDataManager.SaveScene(P);
                JsDataManager.SaveSceneSub(P2);
                StartCoroutine(js.Run(0));
                break;
        }
    }

    public void Main() {}

}
