/*
 * Runs the desk scene of the room: it loads global, player and room-player data on start, then
 * routes menu presses through Chosen, where the first press of a button selects and previews it
 * and a second press of the same button runs its action. Actions open animated sub-panels, run the
 * essay session, play a random unlocked track, or spawn the drink sub-panel, whose script calls
 * back into TansanDrink. Essay and the drink flow end in SubCancel, which saves PR, P and G,
 * closes the panel and resets choice to -1. The shared fields choice, tansan, pc and sit decide
 * which buttons are live and how each press is read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class R_TableMG : MonoBehaviour {

    public CS2JS RMT;

    public JsGlobalInfo G;
    public JsPlayer P;
    public JsPlayerR PR;

    /// <summary>
    /// Set by SitDown; once true, button 4 leaves the scene instead of seating.
    /// </summary>
    public bool sit;
    /// <summary>
    /// Toggled by PC; ButtonOn enables 11 buttons when true and only the first 5 when false.
    /// </summary>
    public bool pc;
    public Image pcImg;
    public Sprite[] pcMark;
    public Text[] pcButton;
    public Image[] pcButImg;

    public RoomText Tex;
    public Image[] But;
    public Image Panel;
    public Text[] ButT;
    /// <summary>
    /// Indexed by the same flag index that MailReceive clears in PR.WorkFlg.
    /// </summary>
    string[] mailStr = new string[] { "あ、メール来てる。", "あ、返信きた。" };
    /// <summary>
    /// ButStr0 holds default button labels restored on deselection, Str1 the preview line per
    /// button index, StrEs random essay lines, and StrEsTitle chapter titles indexed by chapter
    /// number minus one.
    /// </summary>
    public string[] ButStr0, Str0, Str1, StrEs, StrEsTitle;

    public bool tansan;
    /// <summary>
    /// Index of the selected button, with -1 meaning none.
    /// </summary>
    public int choice;

    public MoneyCtrl Mon;

    public RectTransform[] Rects;
    /// <summary>
    /// Target anchored positions, one per entry of Rects, used by RectPop.
    /// </summary>
    public Vector3[] TargetXY;

    public SoundCtrl Son;
    public List<int> ML;

    /// <summary>
    /// PR must be loaded before CommentCheck starts, since it reads PR.WorkFlg.
    /// </summary>
    public void Start() {
        G = JsDataManager.LoadGlobalInfo();
        P = JsDataManager.LoadPlayer(G.UsingSlot);
        PR = JsDataManager.LoadPlayerR(G.UsingSlot);

        Mon = GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>();
        Mon.Active(true);
        StartCoroutine(CommentCheck());

        Son = GameObject.FindWithTag("SoundCt").GetComponent<SoundCtrl>();

    }

    //メニュー操作
    public void Stand() {
        // Button 4 doubles as sit and stand.
        if (sit) SceneManager.LoadScene("R_Room");
        else SitDown();
    }
    /// <summary>
    /// Example: with choice 0, pressing 1 shows Str1[1], relabels button 1, restores button 0 from
    /// ButStr0 and sets choice to 1; pressing 1 again locks the buttons and opens the letter panel.
    /// </summary>
    public void Chosen(int i) {
        // While the drink panel is open, button 3 acts as its cancel, ahead of any selection
        // logic.
        if (tansan && i == 3) { TansanCancel(); return; }
        if (i != choice) {
            StartCoroutine(Tex.Draw(Str1[i], 0.4f));

            // Indices above 4 are PC buttons, marked by colour; the lower ones are marked by a new
            // label.
            if (i > 4) But[i].color = new Color(0.2f, 0.4f, 0.9f, 1);
            else if (i == 3) ButT[i].text = "飲む";
            else ButT[i].text = "書く";

            // The -1 case skips restoring anything when no button was selected.
            if (choice > 4) But[choice].color = Color.white;
            else switch (choice) {
                    case -1: break;
                    case 3: ButT[choice].text = ButStr0[3]; break;
                    default: ButT[choice].text = ButStr0[choice]; break;
                }

            choice = i;
        } else {
            ButtonOn(false);
            switch (i) {
                case 0: StartCoroutine(Essay()); break;
                case 1: StartCoroutine(PanelOpen(false, "R_LetterSubPanel")); break;
                case 2: StartCoroutine(PanelOpen(false, "R_SenRyuSubPanel")); break;
                case 3: Tansan(); break;
                case 4: return;
                case 5: FnB(); break;
                case 6: BBS(); break;
                case 7: PB(); break;
                // PC panels pass true so PanelOpen scales the panel in instead of filling it.
                case 8: StartCoroutine(PanelOpen(true, "R_KauzouSubPanel")); break;
                case 9: Music(); break;
                case 10: StartCoroutine(PanelOpen(true, "R_MessageSubPanel")); break;
            }
        }
    }

    //論文

    public IEnumerator Essay() {
        Debug.Log("Essay");

        // Each session costs 2 motivation, so below that it refuses and unlocks the buttons.
        if (PR.Motivation < 2) {
            StartCoroutine(Tex.Draw("やる気が全く湧いてこない...", 0.6f));
            ButtonOn(true); yield break;
        }

        // Progress above 150 counts as finished and only shows a message.
        if (PR.Essay <= 150) {
            ButT[choice].text = "....";
            yield return StartCoroutine(Tex.Draw(RandomOne.Str(StrEs), 0.4f));

            GameObject obj = Instantiate(Resources.Load("Effect/Flash")) as GameObject;
            Flash js = obj.GetComponent<Flash>();
            js.outTime = 0.6f;
            js.wait = 0.5f;
            js.inTime = 0.9f;
            yield return StartCoroutine(js.Out());

            // Gain lies in [0.5, 3.5), so one session can cross at most one chapter boundary.
            float Eup = Random.value * 3 + 0.5f;
            // Chapters are 15 points each. Example: Essay 44 gives lv 2; adding 1.5 makes 45.5,
            // whose floor over 15 is 3, so chapter 3 with title StrEsTitle[2] is announced.
            int lv = (int)(PR.Essay / 15);
            Debug.Log("lv:" + lv + " _ " + PR.Essay);
            PR.Essay += Eup;
            if (Mathf.FloorToInt(PR.Essay / 15) != lv) {
                lv++;
                yield return StartCoroutine(Tex.Draw("第" + lv.ToString() + "章『" + StrEsTitle[lv - 1] + "』が完成！", 0.6f));
                while (!Input.GetMouseButtonDown(0)) yield return null;
                // Skips the click frame so the next wait loop does not see the same click.
                yield return null;
                StartCoroutine(Tex.Draw("少し自信がついた。", 0.4f));
                PR.BaseConf += 1;
                P.Subjectivity += 2;
            } else StartCoroutine(Tex.Draw("今日はここまでだな...", 0.7f));
            while (!Input.GetMouseButtonDown(0)) yield return null;
            yield return null;

            // Motivation is spent only after the session finishes; SubCancel then saves it.
            PR.Motivation -= 2;
            StartCoroutine(SubCancel());
        }
        else {
            StartCoroutine(Tex.Draw("修論...あとは提出するだけ！", 0.3f));
            ButtonOn(true); yield break;
        }
    }

    public void FnB() { Debug.Log("FnB"); }
    public void BBS() { Debug.Log("BBS"); }
    public void PB() { Debug.Log("PB"); }

    //ミュージック

    public void Music() {
        // Rebuilds ML from the unlocked flags in G.GotMusic; Random.Range excludes the upper
        // bound, so j indexes ML.
        ML.Clear();
        bool[] a = G.GotMusic;
        for (int i = 0; i < a.Length; i++) if (a[i]) ML.Add(i);

        int j = Random.Range(0, ML.Count);
        StartCoroutine(Son.BGMplay(Son.GetBGM(ML[j]), false, 1f, true, false, false));
        StartCoroutine(Tex.Draw(Son.Title, 0));

        ButtonOn(true);
    }


    //会サブパネル操作

    //パネルを開く
    public IEnumerator PanelOpen(bool pc, string nam) {
        // The parameter pc shadows the field. True gives a navy panel scaled in by FIO.Scale;
        // false gives a brown panel revealed by fillAmount from 0 to 1 over 0.6 s.
        float t = 0;
        if (pc) {
            Panel.color = new Color(0, 0, 0.5f, 0.8f);
            RectTransform rec = Panel.GetComponent<RectTransform>();
            Panel.fillAmount = 1;
            yield return StartCoroutine(FIO.Scale(rec, true, 0.60f, false));
        } else {
            Panel.color = new Color(0.4f, 0.25f, 0.10f, 1f);
            while (t < 1) {
                t += Time.deltaTime / 0.6f;
                Panel.fillAmount = t;
                yield return null;
            }
        }
        // The prefab from Resources/UI is added under Panel only after the animation ends,
        // centred.
        GameObject obj = Instantiate(Resources.Load("UI/" + nam)) as GameObject;
        obj.transform.SetParent(Panel.transform, false);
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
    }

    //データカウント呼び出し
    public IEnumerator DataCopy() {
        // Fades the panel from its current colour to black over 1.5 s.
        float t = 0;
        Color col = Panel.color;
        while (t < 1) {
            t += Time.deltaTime / 1.5f;
            Panel.color = Color.Lerp(col, Color.black, t);
            yield return null;
        }
    }

    //すべてのサブを戻す
    public IEnumerator SubCancel() {
        Debug.Log("SubCancel");
        Mon.Draw();
        // Data is saved before the closing animation runs.
        JsDataManager.SaveSceneR(PR);
        JsDataManager.SaveScene(P);
        JsDataManager.SetGlobalInfo(G);
        float t = 0;
        // Buttons 0 to 2 use the fill panel, reversed over 0.4 s only if it is open; button 3 has
        // no panel here; the rest shrink the scaled panel over 0.3 s.
        if (choice < 3) {
            ButT[choice].text = ButStr0[choice];
            if (Panel.fillAmount != 0) while (t < 1) {
                t += Time.deltaTime / 0.4f;
                Panel.fillAmount = 1 - t;
                yield return null;
            }
        } else if (choice != 3) {
            But[choice].color = Color.white;
            RectTransform rec = Panel.GetComponent<RectTransform>();
            while (t < 1) {
                t += Time.deltaTime / 0.3f;
                rec.localScale = new Vector3(1 - t, 1 - t, 1);
                yield return null;
            }
            // Resets fill and scale so the next PanelOpen starts from a known state.
            Panel.fillAmount = 0;
            rec.localScale = Vector3.one;
        }
        if (PR.Motivation <= 0) StartCoroutine(Tex.Draw("やる気使い果たした...", 0.6f));
        else StartCoroutine(CommentCheck());
        ButtonOn(true);
        // Cleared last so the next press counts as a first selection.
        choice = -1;
    }

    //机に座る
    public void SitDown() {

        // Rects[4] shrinks while Rects[0] to [3] grow out of it toward their targets, then button
        // 4 is relabelled to stand.
        sit = true;
        Button pb = pcImg.GetComponent<Button>();
        pb.interactable = true;
        StartCoroutine(RectPop(4, true));
        for (int i = 0; i < 4; i++) StartCoroutine(RectPop(i, false));
        ButtonOn(true);
        ButT[4].text = "立つ";
    }

    public IEnumerator RectPop(int i, bool sit) {
        float t = 0;
        Vector3 ov = default(Vector3);
        // Duration is random in [1, 1.25) seconds, halved for the shrinking rect.
        float tt = Random.value / 4 + 1;
        if (sit) tt /= 2;
        while (t < 1) {
            t += Time.deltaTime / tt + Random.value / 1000;
            if (sit) {
                Rects[i].localScale = new Vector3(1 - t / 2, 1 - t / 2, 1);
            } else {
                // Re-read every frame, so the growing rects start from the current position of the
                // moving Rects[4]; in shrink mode ov stays at the origin.
                ov = Rects[4].anchoredPosition;
                Rects[i].localScale = new Vector3(t, t, 1);
            }
            // Squaring t eases the motion in.
            Rects[i].anchoredPosition = Vector3.Lerp(ov, TargetXY[i], t * t);
            yield return null;
        }
    }

    public void PC() {
        pc = !pc;
        if (pc) pcImg.sprite = pcMark[1];
        else pcImg.sprite = pcMark[0];
        // Each PC button animates on its own coroutine.
        for (int i = 0; i < pcButton.Length; i++) StartCoroutine(PcTrans(i));
    }

    //コンピュータ画面
    public IEnumerator PcTrans(int i) {
        // Captures the power state at start; the end of the method reads pc again, so a toggle
        // during the animation decides the final state.
        bool pow = pc;
        float t = 0;
        float a = 0;
        // A random delay of up to 0.5 s staggers the buttons.
        yield return new WaitForSeconds(Random.value / 2);
        switch (pow) {
            case true:
                // Power on: for r seconds the alpha flickers, each frame set randomly to t or 0.
                float r = Random.value * 1.5f;
                yield return new WaitForSeconds(r / 2);
                while (t < 1) {
                    t += Time.deltaTime / r;
                    if (Random.value >= 0.5f) a = t;
                    else a = 0;
                    pcButton[i].color = new Color(pcButton[i].color.r, pcButton[i].color.g, pcButton[i].color.b, a);
                    pcButImg[i].color = new Color(pcButImg[i].color.r, pcButImg[i].color.g, pcButImg[i].color.b, a);
                    yield return null;
                }
                break;
            case false:
                // Power off: disabled at once, text fades to 0.4 alpha and image to 0 over 0.2 s,
                // then text goes from 0 to 0.5 over 0.1 s.
                pcButImg[i].GetComponent<Button>().interactable = false;
                while (t < 1) {
                    t += Time.deltaTime / 0.2f;
                    a = 1 - t;
                    pcButton[i].color = new Color(pcButton[i].color.r, pcButton[i].color.g, pcButton[i].color.b, a + 0.4f);
                    pcButImg[i].color = new Color(pcButImg[i].color.r, pcButImg[i].color.g, pcButImg[i].color.b, a);
                    yield return null;
                }
                t = 0;
                while (t < 1) {
                    t += Time.deltaTime / 0.1f;
                    a = t / 2;
                    pcButton[i].color = new Color(pcButton[i].color.r, pcButton[i].color.g, pcButton[i].color.b, a);
                    yield return null;
                }
                break;
        }
        // Snaps to fully on or fully off after the animation.
        pcButImg[i].GetComponent<Button>().interactable = pc;
        if (pc) {
            pcButton[i].color = new Color(pcButton[i].color.r, pcButton[i].color.g, pcButton[i].color.b, 1);
            pcButImg[i].color = new Color(pcButImg[i].color.r, pcButImg[i].color.g, pcButImg[i].color.b, 1);
        } else {
            pcButton[i].color = new Color(pcButton[i].color.r, pcButton[i].color.g, pcButton[i].color.b, 0);
            pcButImg[i].color = new Color(pcButImg[i].color.r, pcButImg[i].color.g, pcButImg[i].color.b, 0);
        }
    }

    //探散

    public void Tansan() {
        Debug.Log("Tansan:true");
        tansan = true;
        GameObject obj = Instantiate(Resources.Load("UI/R_TansanSubPanel")) as GameObject;
        // Parented under ButT[3] so TansanCancel can find it with GetComponentInChildren.
        obj.transform.SetParent(ButT[3].transform, false);
        ButT[3].text = "やめとく";
        ButT[3].color = new Color(ButT[3].color.r, ButT[3].color.g, ButT[3].color.b, 1);
        // Button 3 was locked by ButtonOn(false) and must be live again to act as cancel.
        But[3].GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Called by R_TansanSubMG once an item is consumed.
    /// </summary>
    public IEnumerator TansanDrink() {
        ButT[3].text = "...!!";
        yield return new WaitForSeconds(0.7f);
        StartCoroutine(Tex.Draw("キタコレ！", 0.1f));
        ButT[3].text = ButStr0[3];
        StartCoroutine(SubCancel());
        tansan = false;
    }

    void TansanCancel() {
        Debug.Log("Tansan:false");
        // The sub-panel's Cancel does nothing while a drink is in progress.
        ButT[3].transform.GetComponentInChildren<R_TansanSubMG>().Cancel();
        StartCoroutine(SubCancel());
        tansan = false;
        ButT[3].text = ButStr0[3];
    }

    //ボタン操作
    public void ButtonOn(bool on) {
        int i = 11;
        if (!pc) i = 5;
        // Locked buttons are drawn at half alpha.
        float a = 0.5f;
        if (on) a = 1;
        for (int j = 0; j < i; j++) {
            But[j].GetComponent<Button>().interactable = on;
            ButT[j].color = new Color(ButT[j].color.r, ButT[j].color.g, ButT[j].color.b, a);
        }
    }

    //リコメンドメール
    public IEnumerator CommentCheck() {
        // Flag 0 takes priority; flag 1 shows after 2 s; otherwise a random idle line in white.
        if (PR.WorkFlg[0]) {
            MailReceive(0);
        } else if (PR.WorkFlg[1]) {
            yield return new WaitForSeconds(2);

            MailReceive(1);
        } else {
            Tex.SetColor(Color.white);
            StartCoroutine(Tex.Draw(RandomOne.Str(Str0), 0.4f));
        }
    }

    public void MailReceive(int i) {
        Tex.SetColor(new Color(0.5f, 1, 0.9f, 1));
        StartCoroutine(Tex.Draw(mailStr[i], 0.4f));
        // Clearing the flag and saving makes each mail show once.
        PR.WorkFlg[i] = false;
        JsDataManager.SaveSceneR(PR);
    }
}
