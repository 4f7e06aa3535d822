/*
 * Runs the cooking screen, where the player picks one stored food and one owned seasoning and then
 * cooks them. Start loads the item list and save data and calls Draw, which resets the selections
 * and sets the buttons from how many dishes were cooked today. Cook checks the selections and
 * starts the CookSub coroutine, which rolls dice for the result, changes the player's motivation
 * and stats, saves, and then shows messages one mouse click at a time. The cooking flag blocks new
 * selections while CookSub runs. A badly burnt dish hands over to Failure, which ends the day in
 * the bed scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class R_CookMG : MonoBehaviour {

    public JsGlobalInfo G;
    public JsPlayer P;
    public JsPlayerR PR;
    public ShopItemList ItemList;
    public FoodList FL;
    public Text Ftex;
    public Text Stex;
    public RectTransform[] FinList;
    public RectTransform[] SinList;
    public RectTransform FselectRect;
    public RectTransform SselectRect;
    public ScrollPanel[] ScrollPanel;
    public Button[] But;
    public Text[] ButT;
    public string[] ButStr;
    public int Food;
    public int Seasoning;
    public int times;
    public RoomText cookT;
    public string[] Str1, Str2, Str3, Str4, Str5, Str6;
    public string[] Str8,Str9;
    public bool cooking;
    public bool drag;

    public void Start() {
        // ItemList is only read later, to get the name of a used-up seasoning.
        GameObject item = Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
        ItemList = item.GetComponent<ShopItemList>();

        G = JsDataManager.LoadGlobalInfo();
        P = JsDataManager.LoadPlayer(G.UsingSlot);
        PR = JsDataManager.LoadPlayerR(G.UsingSlot);
        Draw();
        GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Active(true);
    }
    /// <summary>
    /// Runs the checks in order: no food chosen, an empty food slot (id 0), then no seasoning
    /// chosen. Only when all three pass does the cooking coroutine start.
    /// </summary>
    public void Cook() {
        Debug.Log("Cook!!");

        if (Food == -1)
            StartCoroutine(cookT.Draw(RandomOne.Str(Str1), 0.3f));
        else if (PR.Food[Food] == 0) {
            StartCoroutine(cookT.Draw(RandomOne.Str(Str1), 0.3f));
            // An empty slot also changes the main button's label.
            ButT[0].text = ButStr[2];
        }

        else if (Seasoning == -1)
            StartCoroutine(cookT.Draw(RandomOne.Str(Str2), 0.3f));

        else
            StartCoroutine(CookSub());
    }

    //料理シーン
    public IEnumerator CookSub() {
        //制限
        cooking = true;
        // The buttons are disabled at once so a second click cannot start another CookSub.
        SetButton(0, false);
        SetButton(1, false);
        //開始

        StartCoroutine(cookT.Draw(RandomOne.Str(Str3), 0.3f));

        GameObject obj = Instantiate(Resources.Load("Effect/Flash")) as GameObject;
        Flash js = obj.GetComponent<Flash>();
        js.outTime = 0.6f;
        js.wait = -1;
        // Waits until the flash has finished before rolling dice, so the result is hidden behind
        // the effect.
        yield return StartCoroutine(js.Out());

        float qt = 0;
        Food food = FL.Id[PR.Food[Food]];
        Seasoning seas=FL.Seasonings[Seasoning];
        // Motivation starts as minus the food's Base. Each formula below subtracts this value,
        // which adds Base back. If no roll succeeds, motiv stays at -Base and motivation drops by
        // that amount.
        float motiv = -food.Base;

        // Whether the seasoning runs out is rolled before the dish result and does not depend on
        // it.
        bool shortFlg = Dice.Roll(2, seas.Short2D);

        int typeDiff = Mathf.Abs(seas.Type - food.Type);
        bool paraUp = false;
        string paraStr = null;
        
        //完成品かどうか
        if (Seasoning == food.MatchSeasoning) {
            // With the matching seasoning, typeDiff is fixed at 4, so if the match roll fails, the
            // burn check below uses 12 - 4 = 8.
            typeDiff = 4;
            // Each dish already cooked today lowers the target by 1.5; for example, Match2D 10
            // with times 2 gives (int)7 = 7.
            if (Dice.Roll(2, (int)(food.Match2D - times * 1.5f))) {
                qt = 2;
                // Example with Base 1, a random value of 0.5 and Bonus 2: ((2 + 0.5) / 2 + 1) * 2
                // = 4.5.
                motiv = ((qt + UnityEngine.Random.value) / 2 - motiv) * seas.Bonus;

                if (UnityEngine.Random.value < 0.4f) {
                    paraUp = true;
                    PR.BaseConf += 0.5f;
                    paraStr = "..少し自信がついた！";
                }
            }
        }
        else {
            // A larger gap between seasoning and food Type, and more dishes today, both lower the
            // target.
            int border = seas.Success2D - typeDiff - times;
            if (Dice.Roll(2, border)) {
                qt = 1;
                // Here times is subtracted inside the formula, so late dishes earn less. Example
                // with Base 1, times 1, a random value of 0.6 and Bonus 1: ((1 + 0.6 - 1) / 2 + 1)
                // * 1 = 1.3.
                motiv = ((qt + UnityEngine.Random.value - times) / 2 - motiv) * seas.Bonus;
            }
        }

        //名前　モチベ
        string name = food.Name;

        // The cast truncates toward zero, so a gain of 4.5 adds 4 and a loss of -1.3 subtracts 1.
        PR.Motivation = (int)(PR.Motivation + motiv);


        switch ((int)qt) {
            //完成品
            case 2:
                name = "『" + food.MatchDish + "』が完成した！";
                break;
            //普通
            case 1:
                name = "『" + RandomOne.Str(seas.Taste).Replace("$F", name) + "』ができた！";

                break;

            //焦がした
            case 0:
                // A failed second roll counts as a total failure. The flash fades back and Failure
                // takes over, and this coroutine stops before its own saves below.
                if (!Dice.Roll(2, 12 - typeDiff)) {
                    StartCoroutine(js.In(0.3f));
                    StartCoroutine(Failure());
                    yield break;
                }

                if (UnityEngine.Random.value < 0.5f) {
                    paraUp = true;
                    PR.BaseCour += 0.4f;
                    paraStr = "..少しだけ、失敗する勇気を得た。";
                }
                string str = null;

                // Str8 entries use $F as the place where the food name goes, as Taste entries do
                // above.
                str=RandomOne.Str(Str8);
                name = "『" + str.Replace("$F", name) + "』を作ってしまった...";

                break;

        }

        if (shortFlg)
            PR.ShopItem4[Seasoning] = false;

        PR.BaseCour += 0.1f;
        // SceneSub[1] counts today's dishes. Draw reads it back as times.
        P.SceneSub[1]++;
        // Slot value 0 is what Cook treats as empty.
        PR.Food[Food] = 0;

        JsDataManager.SaveScene(P);
        JsDataManager.SaveSceneR(PR);

        yield return new WaitForSeconds(UnityEngine.Random.value);

        StartCoroutine(js.In(0.3f));
        StartCoroutine(cookT.Draw(name, 0.3f));

        yield return new WaitForSeconds(0.8f);

        // GetMouseButtonDown stays true for the whole frame of the click. The extra yield after
        // each wait stops one click from satisfying the next wait as well.
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        yield return null;

        //感想
        int motiStr = 0;

        // The comment picked from Str9 uses the float motiv before truncation: index 0 for zero or
        // less, 1 for above 0 up to 5, and 2 for above 5.
        if (motiv > 0)
            motiStr++;

        if (motiv > 5)
            motiStr++;

        StartCoroutine(cookT.Draw(Str9[motiStr], 0.3f));



        while (!Input.GetMouseButtonDown(0))
            yield return null;

        //ハプニング処理
        yield return null;
        if (shortFlg) {

            StartCoroutine(cookT.Draw(ItemList.GetItem(6, Seasoning).Name + "を使い切った。", 0.3f));
            SinList[Seasoning].localScale = Vector3.zero;

            while (!Input.GetMouseButtonDown(0))
                yield return null;

            yield return null;
        }

        if (paraUp) {
            StartCoroutine(cookT.Draw(paraStr, 0.4f));
            while (!Input.GetMouseButtonDown(0))
                yield return null;
        }

        //終了
        cooking = false;
        Draw();

    }

    //失敗イベント
    public IEnumerator Failure() {
        // Setting the count to 4 makes the next Draw treat the player as nearly full.
        P.SceneSub[1] = 4;
        JsDataManager.SaveScene(P);

        SoundCtrl Sou = GameObject.FindWithTag("SoundCt").GetComponent<SoundCtrl>();
        Sou.Stop();

        StartCoroutine(cookT.Draw("...何も出来上がらなかった。", 0.5f));
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        yield return null;
        StartCoroutine(cookT.Draw("何一つ残る物の無い", 0.5f));
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        yield return null;
        StartCoroutine(cookT.Draw("不毛の焼け野原の如き惨状。", 0.5f));
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        yield return null;
        StartCoroutine(cookT.Draw("瓦礫を撤去し、戦場の骸達を悼む余裕も無く", 0.5f));
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        yield return null;
        StartCoroutine(cookT.Draw("項垂れて粛々と敗戦処理を終える頃には", 0.5f));
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        yield return null;
        StartCoroutine(cookT.Draw("時既に深夜を回っていた....", 0.5f));
        while (!Input.GetMouseButtonDown(0))
            yield return null;
        // Leaving for the bed scene ends the day; nothing on this screen is redrawn.
        SceneManager.LoadScene("R_Bed");
    }

    public void Back() {
        SceneManager.LoadScene("R_Room");
    }

    //セットアップ
    public void Draw() {
        // -1 means nothing is selected. The x of 1200 moves both selection markers off-screen
        // until a choice is made.
        Food = -1;
        Seasoning = -1;
        FselectRect.anchoredPosition = new Vector3(1200, 4, 0);
        SselectRect.anchoredPosition = new Vector3(1200, 4, 0);

        for (int i = 0; i < FinList.Length; i++) {
            FinList[i].GetComponent<Text>().text = FL.Id[PR.Food[i]].Name;
        }

        for (int i = 0; i < SinList.Length; i++) {
            // This only makes owned seasonings visible. A used-up one is hidden in CookSub.
            if (PR.ShopItem4[i])
                SinList[i].localScale = Vector3.one;
        }

        times = P.SceneSub[1];
        // With no motivation, times is forced to the last of the six messages.
        if (PR.Motivation <= 0)
            times = 5;

        // times picks one of these six lines, so it has to stay between 0 and 5.
        string[] msg = new string[6] { "お腹減った!", "もう一品食べようかな", "んー、そろそろおなかいっぱい", "入らない...", "今日はもう見たくない", "料理する気力がない..." };
        StartCoroutine(cookT.Draw(msg[times], 0.5f));

        Ftex.text = string.Empty;
        Stex.text = string.Empty;


        if (times < 3) {
            SetButton(0, true);
            SetButton(1, true);
            return;
        }
        else {
            //わざと失敗ボタン
            ButT[0].text = ButStr[3];

            SetButton(0, false);
            SetButton(1, true);
            return;
        }
    }

    public void FoodChosen(int i) {
        Debug.Log("F:" + i);

        // Picking the current food again, or picking anything while cooking, changes nothing.
        if (i == Food || cooking)
            return;

        Food = i;

        // The marker is moved under the chosen entry and then placed relative to it.
        FselectRect.SetParent(FinList[i]);
        FselectRect.anchoredPosition = new Vector3(12, 4, 0);
        Ftex.text = FL.Id[PR.Food[i]].Name;
        ButT[0].text = ButStr[1];
    }

    public void SeasoningChosen(int i) {
        Debug.Log("S:" + i);
        if (i == Seasoning || cooking)
            return;

        Seasoning = i;
        // The label shown is copied from the list entry's own Text.
        SselectRect.SetParent(SinList[i], false);
        SselectRect.anchoredPosition = new Vector3(12, 4, 0);
        Stex.text = SinList[i].GetComponent<Text>().text;
    }

    public void PanelDrag(int i) {
        // Dragging is only allowed while the cook button is enabled, which ties scrolling to the
        // same times and cooking limits.
        if (But[0].interactable)
            StartCoroutine(ScrollPanel[i].Drag());
        else
            ScrollPanel[i].Stop();
    }

    public void SetButton(int b, bool on) {
        But[b].interactable = on;

        if (on) {
            int i = 1;
            var col = ButT[b].color;
            col.a = i;
            ButT[b].color = col;
        } else {
            // A disabled button keeps its text at quarter opacity; an enabled one uses full
            // opacity.
            float i = 0.25f;
            var col = ButT[b].color;
            col.a = i;
            ButT[b].color = col;
        }
    }

    public void Main() {}
}
