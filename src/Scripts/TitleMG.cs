/*
 * Runs the title screen. It loads the global info and each save slot's three player records, fades
 * the background in, then starts Run, which shows a two-option panel and watches for backing-out
 * touches. Picking a mode (Chosen) slides in the slot buttons for continue, new game or reset.
 * ChooseSlot needs two taps on the same slot, first to preview it and then to confirm. Confirming
 * loads the slot's scene through EffectLayer, opens the handle-name entry, or erases all data,
 * with choose, slotChosen, touch and action carrying the state between callbacks and coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

[System.Serializable]
public class TitleMG : MonoBehaviour
{
    public JsGlobalInfo　G;
    public JsPlayer[] P;
    public JsPlayerSub[] P2;
    public JsPlayerR[] PR;
    public Abutton A;
    /// <summary>
    /// Set when a slot tap is handled and cleared in Run when the mouse button is released, so one
    /// press is handled at most once.
    /// </summary>
    public bool touch;
    /// <summary>
    /// True while a load or erase is under way; ChooseSlot ignores taps while it is set.
    /// </summary>
    public bool action;
    public RectTransform[] slot;
    /// <summary>
    /// While false, Run counts 0.5 s and then reopens the choice panel; Chosen clears it.
    /// </summary>
    public bool pan;
    public Image backGround;
    /// <summary>
    /// Mode: 0 continue, 1 new game, 2 idle, 3 reset confirmation; Start, Cancel and ResetCancel
    /// set it to 2.
    /// </summary>
    public int choose;
    /// <summary>
    /// Selected slot index plus one, with 0 meaning no slot is selected.
    /// </summary>
    public int slotChosen;
    /// <summary>
    /// Per slot, true when that slot's MG value is nonzero, meaning it holds a game.
    /// </summary>
    public bool[] SL;
    /// <summary>
    /// Index 0 is the normal tint, 1 the selected tint and 2 the locked tint, as ChooseSlot uses
    /// them.
    /// </summary>
    public Color[] slotCol;
    public Image[] slotImg;
    public Button[] slotButton;
    public Text[] slotHN;
    public Text[] comment;
    public GameObject HN;
    public InputField HNinputfield;
    /// <summary>
    /// Set by SetName when the filtered handle is non-empty; NewGame does nothing while it is
    /// false.
    /// </summary>
    public bool input;
    public GameObject resetImg;
    public AudioSource Sound;

    public IEnumerator Start()
    {
        G=JsDataManager.LoadGlobalInfo();

        // Loads PreTitle and stops when slot 0 has no player record or FirstName is "n"; the
        // per-slot arrays stay unallocated in that case.
        if(JsDataManager.LoadPlayer(0)==null||G.FirstName=="n")
        {
            SceneManager.LoadScene("PreTitle");
            yield break;
        }

        SL=new bool[slot.Length];
        P = new JsPlayer[slot.Length];
        P2=new JsPlayerSub[slot.Length];
        PR=new JsPlayerR[slot.Length];

        Sound.Play();

        for(var i=0;i<slot.Length;i++)
        {
            P[i]=JsDataManager.LoadPlayer(i);
            PR[i]=JsDataManager.LoadPlayerR(i);
            P2[i]=JsDataManager.LoadPlayerSub(i);

            if(P2[i].MG==0)SL[i]=false;
            else
            {
                SL[i]=true;
                slotHN[i].text="@"+PR[i].HandleName;
                // Marks the first ShopLV entries of Charm true and saves them; for example, ShopLV
                // 3 sets Charm[0] to Charm[2].
                for(var k=0;k<P2[i].ShopLV;k++)PR[i].Charm[k]=true;
                JsDataManager.SaveSceneR(PR[i]);
            }
        }

        A.InitY(0.5f);
        choose=2;

        // Fades the background from white to black; t grows 1.2 per second, so Run starts after
        // about 0.83 s.
        var t=0.0f;
        while(t<1)
        {
            backGround.color=new Color(1-t,1-t,1-t,1);
            yield return null;
            t+=(Time.deltaTime*1.2f);
        }

        StartCoroutine(Run());
    }

    public IEnumerator Run()
    {
        var time=0.0f;
        var choiText=new string[]{"つづきから","はじめから"};
        var floa=new float[]{0,0,1,0.3f,0};
        var Aact=new bool[]{false,true,true,true,false};

        // Index 1 is true only when any of the first four slots holds a game; the array goes to
        // PNtextSet with the two option labels.
        Aact[1]=(SL[0]||SL[1]||SL[2]||SL[3]);

        var PN=A.GetComponent<PanelCtrl>();
        PN.PNtextSet(choiText,floa,new bool[]{true,true},0,Aact);

        while(true)
        {
            yield return null;

            resetImg.SetActive((PN.ArrowDone==2&&(A.state==Astate.touch||A.state==Astate.dragU)));

            // Counts up only while pan is false and reopens the panel once 0.5 s have passed; the
            // timer resets whenever pan is true.
            if(pan==false)
            {
                time+=Time.deltaTime;
                if(time>0.5f)
                {
                    pan=true;
                    StartCoroutine(PN.Choice(false));
                }
            }

            else time=0;

            // A touch on A while a mode is open backs out of it. Both Cancel and ResetCancel set
            // choose to 2, so this fires once per opening.
            if(Input.GetMouseButtonUp(0))touch=false;
            else if(A.state==Astate.touch)
            {
                switch(choose)
                {
                    case 0:
                    case 1:
                        Cancel();
                        break;
                    case 3:
                        ResetCancel();
                        break;
                }
            }
        }
    }

    public void Chosen(int i)
    {
        Debug.Log("Title_Chosen"+i);
        pan=false;
        // Choosing the current mode again only clears pan. Any other choice first tears down the
        // open mode, then enters the new one.
        if(i==choose)return;


        switch(choose)
        {
            case 0:
            case 1:
                Cancel();
                break;
            case 3:
                ResetCancel();
                break;
        }

        choose=i;

        switch(choose)
        {
            case 3:
                ConfirmReset();
                break;
            case 0:
            case 1:
                StartCoroutine(AppearSlot(i));
                break;
        }
    }

    public IEnumerator AppearSlot(int p)
    {
        // In reset mode (p 2), only slots 2 and 3 are animated, serving as the erase and cancel
        // buttons.
        var era=0;
        if(p==2)era=2;

        var slotTex=new Text[slot.Length];
        var targetX=new float[slot.Length];

        for(var i=era;i<slot.Length;i++)
        {
            slotHN[i]=slot[i].GetChild(1).GetComponent<Text>();
            slotTex[i]=slot[i].GetChild(0).GetComponent<Text>();
            slot[i].anchoredPosition=new Vector2(0,slot[i].anchoredPosition.y);
            targetX[i]=160;
            // Filled slots slide right to +160 and empty ones slide left to -160.
            if(SL[i]==false)targetX[i]=-targetX[i];
        }

        if(p==2)
        {
            slotHN[2].text=string.Empty;
            slotTex[2].text="消去する";
            targetX[2]=160;

            targetX[3]=-160;
            slotHN[3].text=string.Empty;
            slotTex[3].text="やめる";
        }

        var t=0.0f;

        // Eases in over 0.5 s using t squared; at t 0.5 a slot is at 40 of its 160 and its alpha
        // is 0.25.
        while(t<1)
        {
            for(var i=era;i<slot.Length;i++)
            {
                slot[i].anchoredPosition=new Vector2((targetX[i]*t*t),slot[i].anchoredPosition.y);

                slotImg[i].color=new Color(slotImg[i].color.r,slotImg[i].color.g,slotImg[i].color.b,t*t);
                slotTex[i].color=new Color(slotTex[i].color.r,slotTex[i].color.g,slotTex[i].color.b,t*t);
                slotHN[i].color=new Color(slotHN[i].color.r,slotHN[i].color.g,slotHN[i].color.b,t*t);
            }

            yield return null;
            t+=Time.deltaTime/0.5f;
        }

        // Buttons turn interactive only after the slide: in continue mode only filled slots, in
        // new-game mode all slots, in reset mode index 2 and above.
        for(var i=0;i<slot.Length;i++)
        {
            switch(p)
            {
                case 0:
                    slotButton[i].interactable=SL[i];
                    break;

                case 1:
                    slotButton[i].interactable=true;
                    break;

                case 2:
                    slotButton[i].interactable=(i>=2);
                    break;
            }
        }
    }

    public void ChooseSlot(int s)
    {
        Debug.Log("Slot:"+s);
        if(touch || action || slotButton[s].interactable ==false)return;
        touch=true;

        // A second tap on the already selected slot confirms it.
        if(slotChosen>0)
        {
            if(slotChosen-1==s)
            {
                // In reset mode, confirming hands off to ResetSub.
                if(choose>2)
                {
                    StartCoroutine(ResetSub(s));
                    return;
                }
            
                // Refuses a slot whose Layer is 3 in any mode, or whose Day is 40 or more in
                // continue mode. It shows the message and the locked tint, and the selection
                // stays.
                if((P2[s].Layer==3 || (PR[s].Day >= 40 && choose==0)))
                {
                    Debug.Log("unlocked");
                    comment[0].text="Ly3、11/4以降は現在未開放です。";
                    comment[1].text="アップデートをお待ちください。";
                    slotImg[s].color=slotCol[2];
                    return;
                }
            
                for(var a=0;a<slot.Length;a++)
                {
                    if(a==s)continue;
                    
                    StartCoroutine(VanishSlot(a));
                }

                // Stored before naming or loading, because NewGame and EffectLayer read the slot
                // back from G.UsingSlot.
                G.UsingSlot=s;
                JsDataManager.SetGlobalInfo(G);
                Debug.Log("Use Slot:"+G.UsingSlot);

                if(choose==1)
                {
                    StartCoroutine(HNappear(s));
                    return;
                }
                
                else if(choose==0)
                {
                    action=true;
                    Debug.Log("Load NextScene"+P2[s].MG);
                    LoadData(s);
                }
            }
            
            else
            {
                // Tapping a different slot restores the old one's tint and, in continue or
                // new-game mode, clears both comment lines.
                slotImg[slotChosen-1].color=slotCol[0];
                if(choose<2)
                {
                    for(var a=0;a<2;a++)
                    {
                        comment[a].text=string.Empty;
                        comment[a].color=Vector4.one;
                    }
                }
            }
        }

        slotChosen=s+1;
        slotImg[s].color=slotCol[1];

        // Reset mode shows no per-slot preview.
        if(choose>2)return;

        var ary=0;
        if(choose==1)
        {
            if(SL[s])
            {
                ary=1;
                comment[0].text="記憶が上書きされます！";
                comment[0].color=new Color(0.8f,0.3f,0.3f,1.0f);
            }

            else
            {
                comment[0].text="[ 記憶の空白 ]";
                comment[1].text=string.Empty;
                return;
            }
        }

        // CalcDate turns Day into two parts, shown as "a/b" followed by the handle name.
        var st=JsDataManager.CalcDate(PR[s].Day);
        comment[ary].text=st[0]+"/"+st[1]+"  @"+PR[s].HandleName;
    }

    public void LoadData(int s)
    {
        for(var a=0;a<slotButton.Length;a++)
        {
            slotButton[a].interactable=false;
        }

        this.EffectLayer();
    }

    public IEnumerator VanishSlot(int s)
    {
        slotButton[s].interactable=false;
        var slotTex=slot[s].GetChild(0).GetComponent<Text>();

        // Fades image and both texts over 0.2 s in parallel and waits on the handle text. It then
        // hides the image and resets x to 0 so AppearSlot can slide it in again.
        StartCoroutine(FIO.Img(slotImg[s],false,0.2f));
        StartCoroutine(FIO.Tex(slotTex,false,0.2f));
        yield return StartCoroutine(FIO.Tex(slotHN[s],false,0.2f));
        
        slotImg[s].color=new Color(0.8f,0.8f,0.8f,0);
        slot[s].anchoredPosition=new Vector2(0,slot[s].anchoredPosition.y);
    }

    public void Cancel()
    {
        for(var a=0;a<slot.Length;a++)StartCoroutine(VanishSlot(a));

        for(var a=0;a<2;a++)comment[a].text=string.Empty;
        comment[0].color=Vector4.one;
        slotChosen=0;
        choose=2;
        HN.SetActive(false);
        input=false;
        action=false;
    }

    public IEnumerator HNappear(int s)
    {
        HNinputfield.text=string.Empty;

        var t=0.0f;
        // Slides the chosen slot from its current x to -220 over 0.25 s before the name panel
        // appears.
        var ox=slot[s].anchoredPosition.x;

        while(t<1)
        {
            t+=Time.deltaTime/0.25f;

            var target=Mathf.Lerp(ox,-220,t);
            slot[s].anchoredPosition=new Vector2(target,slot[s].anchoredPosition.y);

            yield return null;
        }

        // With false, local values are kept, so the zeroed anchored positions below are relative
        // to the slot.
        HN.transform.SetParent(slot[s],false);
        var HNR=HN.GetComponent<RectTransform>();
        var BR=HNR.FindChild("New") as RectTransform;
        var CR=BR.FindChild("Cancel") as RectTransform;

        HNR.anchoredPosition=Vector3.zero;
        BR.anchoredPosition=Vector3.zero;
        CR.anchoredPosition=Vector3.zero;
        HN.SetActive(true);
        
        var img=HNR.GetComponent<Image>();
        // The panel layers slide out to 160, 145 and 100 over 0.3, 0.35 and 0.4 s, staggering
        // their arrival.
        StartCoroutine(TransNew(HNR,img,160,0.3f));

        img=BR.GetComponent<Image>();
        StartCoroutine(TransNew(BR,img,145,0.35f));

        img=CR.GetComponent<Image>();
        StartCoroutine(TransNew(CR,img,100,0.4f));
    }
    
    public IEnumerator TransNew(RectTransform R,Image img,float X,float sec)
    {
        var t=0.0f;
        while(t<1)
        {
            t+=Time.deltaTime/sec;
            // Position follows t squared times X while alpha grows linearly; with X 160 at t 0.5,
            // x is 40 and alpha is 0.5.
            R.anchoredPosition=new Vector2(t*t*X,R.anchoredPosition.y);
            img.color=new Color(img.color.r,img.color.g,img.color.b,t);

            yield return null;
        }
    }

    public void NewGame()
    {
        if(!input)return;
        
        var s=G.UsingSlot;
        
        // Replaces all three records for the chosen slot. MG 8 makes EffectLayer load R_Event.
        P[s]=JsDataManager.NewPlayer(s);
        PR[s]=JsDataManager.NewPlayerR(s);
        P2[s]=JsDataManager.NewPlayerSub(s);
        P2[s].MG=8;

        PR[s].HandleName=HNinputfield.text;
        JsDataManager.SaveScene(P[s]);
        JsDataManager.SaveSceneR(PR[s]);
        JsDataManager.SaveSceneSub(P2[s]);
        StartCoroutine(NewGameSub());
    }

    public IEnumerator NewGameSub()
    {
        // Runs a 2 s black-out, disables every slot button, then loads the slot's scene after 2 s.
        var obj=Instantiate(Resources.Load("Effect/BlackOut"))as GameObject;
        obj.transform.SetParent(transform,false);
        var js=obj.GetComponent<WhiteOut>();
        js.wait=0;
        js.inTime=2;
        js.Run(2.4f);
        
        for(var i=0;i<slotButton.Length;i++)
        {
            slotButton[i].interactable=false;
        }
        
        yield return new WaitForSeconds(2f);
        
        this.EffectLayer();
    }

    public void SetName()
    {
        var img=HN.GetComponent<Image>();

        // Keeps only ASCII letters and digits; for example, "ab c!" becomes "abc". An empty result
        // clears input and dims the panel.
        HNinputfield.text=Regex.Replace(HNinputfield.text,@"[^a-zA-Z0-9]", string.Empty);
        if(HNinputfield.text!=string.Empty)
        {
            input=true;
            img.color=new Color(1,1,1,0.9f);
            img.fillCenter=true;
        }

        else
        {
            input=false;
            img.color=new Color(1,1,1,0.7f);
            img.fillCenter=true;
        }
    }

    public void ConfirmReset()
    {
        // Fills both comment lines with the erase prompt in the warning colour, then slides in
        // slots 2 and 3 as erase and cancel.
        comment[0].text=G.FamilyName+G.FirstName+"の全記憶を消去しますか？";
        comment[1].text="全データが消去されます!(課金額のみ引き継ぎ)";
        comment[1].color=new Color(0.8f,0.3f,0.3f,1.0f);

        StartCoroutine(AppearSlot(2));
    }

    public IEnumerator ResetSub(int s)
    {
        action=true;
        // 5 minus s picks the other reset button (2 becomes 3, 3 becomes 2) and fades it out.
        StartCoroutine(VanishSlot(5-s));

        if(s==2)
        {
            Debug.Log("AllErase");
            JsDataManager.ResetGlobal(G.RM);
            var wo=Instantiate(Resources.Load("Effect/WhiteOut"))as GameObject;
            var js=wo.GetComponent<WhiteOut>();
            js.transform.SetParent(transform,false);
            js.Run(4f);
            yield return new WaitForSeconds(4f);

            SceneManager.LoadScene("PreTitle");
        }

        else ResetCancel();
    }

    public void ResetCancel()
    {
        // Restores slots 2 and 3 to their numbered labels and handle names, and clears both
        // comment lines.
        for(var a=2;a<4;a++)
        {
            StartCoroutine(VanishSlot(a));
            comment[a-2].text="";
        }
        for(var a=2;a<4;a++)
        {
            slot[a].GetChild(0).GetComponent<Text>().text="記憶"+(a+1);
            slotHN[a].text=PR[a].HandleName;
        }
            comment[1].color=Vector4.one;
        
        slotChosen=0;
        choose=2;
        action=false;
    }

    public void EffectLayer()
    {
        // Picks the scene from the slot's MG value: below 4 loads Dream, 4 loads D_Guide, 6 loads
        // Reality, 8 loads R_Event. Any other value loads no scene.
        var s=P2[G.UsingSlot].MG;

        if(s<4)
        {
            SceneManager.LoadScene("Dream");
        }
        
        else
        {
            switch(s)
            {
                case 4:
                    SceneManager.LoadScene("D_Guide");
                    break;
                    
                case 6:
                    SceneManager.LoadScene("Reality");
                    break;
                    
                case 8:
                    SceneManager.LoadScene("R_Event");
                    break;
            }
        }
    }
}
