/*
 * A press-and-drag radial menu: a press on the center element starts Keep, which treats a quick
 * release as a tap (Item) or, once the pointer moves far enough, hands off to Flick, which picks
 * one of four directions and runs Drag. Drag stretches and rotates the panel and its choices
 * toward per-direction layouts read from ButTra, then ends in Chosen or Reset. The `state` field
 * is shared by these coroutines, and several of them read it to stop early or to refuse re-entry.
 * Aset turns the menu on and off and owns the CenterRot loop. Grect, buttonImg and But share
 * indices: 0 is the center panel, 1 right, 2 up, 3 left, 4 down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
 public class Abutton : MonoBehaviour
{
  /// <summary>
  /// Indexed by direction; Drag adds it to the pointer's atan2 angle so each choice faces the
  /// finger, e.g. up (2): 90 + -90 = 0, left (3): 180 + 180 = 360.
  /// </summary>
  public float[] angleDiff={0,0,-90,180,90};
   public RectTransform Ptra;
    public ParticleSystem par;
    public Animator Ani;
    public bool attack=false;
    public bool resetFlg = false;
    public Vector3 center;
    public EmotionCtrl Heart;
    public Coroutine centerCo;
    /// <summary>
    /// Ro, Rd and Rc drive CenterRot's spin; oz is the z given to pointer world positions so
    /// distance checks compare only x and y.
    /// </summary>
    public float Ro, Rd, Rc, oz;
    public PanelCtrl PN;
    public ItemListCtrl I;
    public RectTransform[] Grect;//番号順にpanel,選択肢
    /// <summary>
    /// Reset to 0 by Point and raised only by CenterRot; Keep forces it to 0.5 so that a slide
    /// never counts as a tap.
    /// </summary>
    public float OnTime=0;
    public Astate state;
    public bool on;
    public int type;
    bool choi=false;
    public Image[] buttonImg;
    /// <summary>
    /// Entry 0 is always animated; entries 1 to 4 are skipped wherever they are false.
    /// </summary>
    public bool[] But;
    public float Y;

    public void Start()
    {
      
      
        Rc = 0.5f;
        Rd = 200;
        oz = Grect[0].position.z;
    }
    /// <summary>
    /// Sets both the anchorMin.y and the anchorMax.y, so the vertical anchor collapses to a single
    /// fraction y of the parent.
    /// </summary>
    public void InitY(float y)
    {
        Y= y;
        RectTransform r = this.GetComponent<RectTransform>();
        Vector2 v2 = r.anchorMax;
        v2.y = y;
        r.anchorMax = v2;
        v2 = r.anchorMin;
        v2.y = y;
        r.anchorMin = v2;
    }
    public IEnumerator Reset(bool end)
    {
        
        // If a reset is already running, resetFlg is held for two frames so that any running
        // SetButton loop sees it and exits before this reset starts its own.
        if (state == Astate.reset)
        {
            resetFlg = true;
            yield return null;
            yield return null;
            resetFlg = false;
        }
        state = Astate.reset;
        float sec = 0.6f;
        // While the menu is on, the vanish takes 0.1 s and the panel stays active; once it is off,
        // it takes 0.6 s and the panel is then hidden.
        if (on) sec = 0.1f;
        StartCoroutine(SetButton(5, sec, end));//vanish
        yield return new WaitForSeconds(sec);
        if(!on) Grect[0].gameObject.SetActive(false);
        state = Astate.off;
    }
    public IEnumerator SetButton(int sl, float sec, bool end)
    {    //0開始するとき,1選んだあとselectに戻るとき,5終了するとき,それ以外開始・終了と反対向きに移動
        // Captured before the loop: calls made from Reset restore the alphas at the end, not at
        // the start.
        bool flg = state == Astate.reset;
        Vector3[] opos = new Vector3[5];float[]oang=new float[5];float[] oscal = new float[5];
        int tg=0;
        Vector3[] tpos = new Vector3[5]; float[] tang = new float[5]; float[] tscal = new float[5];

        for(int i = 0; i < Grect.Length; i++)
        {
            if (!But[i]&&i!=0) continue;
            opos[i] = Grect[i].anchoredPosition;
            oang[i] = Grect[i].eulerAngles.z;
            oscal[i] = Grect[i].localScale.x;
            // The layout tables hold five entries per move, e.g. sl 5 and i 2 read entry 27.
            tg = 5 * sl + i;
            tpos[i] = ButTra.Pos[tg];
            // If the current angle is, say, 270, a target of 0 becomes 359.9, so the Lerp moves
            // forward by 90 instead of turning back by 270.
            tang[i] = ButTra.Angle[tg];if (tang[i] == 0&&oang[i] > 180) tang[i] = 359.9f;
            tscal[i] = ButTra.Scale[tg];
            if (!flg)
            {
                float a= 0.6f; if (i == 0) a = 0.9f; buttonImg[i].color = new Color(buttonImg[i].color.r, buttonImg[i].color.g, buttonImg[i].color.b, a);
            }

        }
        if (sl == 5)
        {if (end) if (oang[0] > 180) tang[0] = 0; else tang[0] = 359.9f;
        }
       
        float t = 0;
        while (t < 1)
        {
            // t can pass 1 on the last frame; Vector3.Lerp and Mathf.Lerp clamp it, so the final
            // pose is exactly the target.
            t += Time.deltaTime/sec;
            for (int i = 0; i < 5; i++)
            {
                if (!But[i] && i != 0) continue;
                Grect[i].anchoredPosition = Vector3.Lerp(opos[i], tpos[i], t);
                Grect[i].localScale = Vector3.Lerp(new Vector3(oscal[i], oscal[i], 1), new Vector3(tscal[i],tscal[i],1), t);
                float ang = Mathf.Lerp(oang[i], tang[i], t);
                Grect[i].eulerAngles = new Vector3(Grect[i].eulerAngles.x, Grect[i].eulerAngles.y,ang);
            }
            yield return null;
            // Reads as (not touching and opening) or resetFlg: the opening animation stops once
            // Drag or Reset has replaced the touch state.
            if ((state != Astate.touch) && sl == 0 ||resetFlg)
            {
                yield break;
            }
        }
        if (flg)
        {
            for (int i = 1; i < 5; i++)
            {
                float a = 0.6f;buttonImg[i].color = new Color(buttonImg[i].color.r, buttonImg[i].color.g, buttonImg[i].color.b, a);
            }

            float a2 = 0.9f; buttonImg[0].color = new Color(buttonImg[0].color.r, buttonImg[0].color.g, buttonImg[0].color.b, a2);
        }
        // Snaps the 359.9 targets back to 0 so the next animation doesn't start its Lerp from a
        // near-full turn.
        for (int i = 0; i < 5; i++)if(Grect[i].eulerAngles.z > 359)
            {
                Grect[i].eulerAngles = new Vector3(Grect[i].eulerAngles.x, Grect[i].eulerAngles.y, 0);
            }
    }

    public void Point()  //アクティブになったときからカウントを始めてその後一定フレーム押したら選ぶ
    {
       
        // GetMouseButtonDown is true only on the press frame, so this must run every frame; it
        // starts only when the menu is on and idle.
        if(state==Astate.off && Input.GetMouseButtonDown(0) && on)
        {
            OnTime = 0;
            center = Camera.main.ScreenToWorldPoint(Input.mousePosition);center.z = oz;
            StartCoroutine(Keep());
        }
        

        
    }
    public IEnumerator Keep()  //タップし続けていると選択肢が出てくる
    {
        
        Vector3 pos=new Vector3() ;
        float diff=0;
        state = Astate.touch;
        StartCoroutine(SetButton(0, 0.2f,false));
        while (Input.GetMouseButton(0))
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = oz;
            Grect[0].position = pos; //touch時は直接触っているかのように動く
            // A squared distance over 10 means the pointer has moved more than about 3.16 units.
            diff = (pos - center).sqrMagnitude;
            if (diff > 10)
            {
                OnTime = 0.5f;  //この時間スライドするとタップ判定しない
                Flick();
                yield break;
            }
            yield return null;
        }
        //指を離した時。どの位置かによって分岐
        
          if(But[0]&&OnTime< 0.15f) StartCoroutine(Item());//タップ・アイテム処理
          else StartCoroutine(Reset(false));//離れすぎ処理 他はpanelで処理
        
    }
    public void Flick()//指を動かしていたらドラッグを開始,触る方向によるアニメーションを分岐
    {
        Vector3 diff = new Vector3();
        Vector2 dig = new Vector2();
        diff = Camera.main.ScreenToWorldPoint(Input.mousePosition);diff.z = center.z;
        dig = diff - center;
       // For dig (1,3): x 1, y 9, so the ratio is 9, not diagonal, vertical and upward, which
       // gives sl 2; a diagonal press falls through to Reset.
       bool[] axis = AxisCheck(dig, 2);//xy
       if (!axis[0]) //|x < y| となると縦移動表示
        {
           int sl = 0;
              if (axis[1]) if (dig.y > 0) sl = 2; else sl = 4; else
                    if (dig.x > 0) sl = 1; else sl = 3;
            if (But[sl])
            {
                StartCoroutine(Drag(sl));
               return;
            }
        }
       StartCoroutine(Reset(false));
        
    }
    public IEnumerator Drag(int sl)//ドラッグしたときに現れる各選択肢の挙動
    {int s = sl;
        if (s == 1)
            state = Astate.dragR;
        else if (s == 2)
            state = Astate.dragU;
        else if (s == 3)
            state = Astate.dragL;
        else if (s == 4)
            state = Astate.dragD;
        

        Vector3[] opos = new Vector3[5]; float[] oang = new float[5]; float[] oscal = new float[5];
        int tg=0;
        Vector3[] tpos = new Vector3[5]; float[] tang = new float[5]; float[] tscal = new float[5];
        for (int i = 0; i < Grect.Length; i++)
        {
            if (!But[i] && i != 0) continue;
            opos[i] = Grect[i].anchoredPosition;
            oang[i] = Grect[i].eulerAngles.z;
            oscal[i] = Grect[i].localScale.x;
            tg = 5 * sl + i;
            tpos[i] = ButTra.Pos[tg];
            tang[i] = ButTra.Angle[tg];
            tscal[i] = ButTra.Scale[tg];
            // Alphas: the center is 0.5, the chosen direction 0.3 and the others 0.6.
            float a = 0.6f; if (i == 0) a = 0.5f; else if (i == sl)a = 0.3f; buttonImg[i].color = new Color(buttonImg[i].color.r, buttonImg[i].color.g, buttonImg[i].color.b, a);
        }
        float t = 0;
        Vector3 pos = new Vector3();float diff=0;
        Vector2 delta = new Vector2();
        float lastdis = 0;
        while (Input.GetMouseButton(0)) //指を離すまで処理を続ける
        {
            yield return null;
            // If Aset(false) clears `on`, the drag is dropped without a call to Reset or Chosen.
            if (!on) yield break;
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);pos.z = oz;
            delta = pos - center;
            float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + angleDiff[sl];
            // The panel follows the finger at 1/2.5 of the offset, e.g. a finger 10 units right
            // moves it 4 units.
            Grect[0].position = center+(Vector3)(delta / 2.5f);
            diff = delta.sqrMagnitude;
            // lastdis keeps the largest squared distance so far; pulling back by over 100 from it
            // (peak 400, now 290) or returning within about 3.16 units cancels.
            if (diff < lastdis - 100||(diff<10)){ StartCoroutine(Reset(false)); yield break; }  //離れすぎて消える
            lastdis= Mathf.Max(diff, lastdis);
            // The Lerps clamp, so the full layout is reached at a squared distance of 500, about
            // 22.4 units.
            t = diff / 500;
            for (int i = 0; i < 5; i++) //選択肢が指に連動して伸びる
            {
                if (!But[i] && i != 0) continue;
                Grect[i].localScale = Vector3.Lerp(new Vector3(oscal[i], oscal[i], 1), new Vector3(tscal[i], tscal[i], 1), t);
                float ang = Mathf.Lerp(oang[i], tang[i], t)+angle;
                Grect[i].eulerAngles = new Vector3(Grect[i].eulerAngles.x, Grect[i].eulerAngles.y, ang);
                if(i!=0) Grect[i].anchoredPosition= Vector3.Lerp(opos[i], tpos[i], t);
            }
            //指の位置によって処理を分岐
            bool[] ax = AxisCheck(delta, 2);
           
            if(ax[0])//離れるとリセット
            {
                StartCoroutine(Reset(false)); yield break;
            }
            // Odd directions (1, 3) are horizontal; even ones (2, 4) are vertical.
            int da = sl % 2;
            if (da == 1)//x
            {
                if (ax[1])//x>yだと縮まる
                {
                    StartCoroutine(Reset(false)); yield break;
                }
                else if(type%2==1 && diff>40)//xy条件を満たすと決定
                {
                    // Bit 0 of type allows a horizontal choice to be picked early once the squared
                    // distance passes 40.
                    StartCoroutine(Chosen(sl)); yield break;
                }
            }
            else if (da == 0)//y
            {
                if (ax[1])
                {
                    // A type of 2 or 3 allows a vertical choice to be picked early past 50; type 3
                    // allows both.
                    if (type / 2 == 1 && diff > 50) { StartCoroutine(Chosen(sl)); yield break; }
                }
                else { StartCoroutine(Reset(false)); yield break; }
            }


        }
        //指を離すと決定
        StartCoroutine(Chosen( sl));//シーン決定
    }
    public IEnumerator Chosen(int sl)
    {
        Debug.Log("A:"+sl);//決定した選択肢の処理
        bool decide = false;
        // When ChoiceEnd returns false, no fade runs and Reset gets false.
        if (PN.ChoiceEnd(sl))
        {
            // Only horizontal choices pass true to Reset, which triggers SetButton's end spin.
            decide = sl == 1 || sl == 3;
            switch (sl)
            {
                case 1:case 3:
                    for (int i = 1; i < buttonImg.Length; i++)
                    {
                        if (i != sl) StartCoroutine(Vanish(i, 0.4f));
                    }
                    StartCoroutine(Vanish(sl, 0.6f));StartCoroutine(Vanish(0,0.5f));
                    break;
                case 5:
                    for(int i = 0; i < buttonImg.Length; i++)
                    {
                        StartCoroutine(Vanish(i, 0.2f));
                    }
                    break;
                case 2:case 4:
                    for (int i = 1; i < buttonImg.Length; i++)
                    {
                        if (i != sl) StartCoroutine(Vanish(i,0.1f));
                    }
                    StartCoroutine(Vanish(sl, 0.3f));StartCoroutine(Vanish(0,0.15f));
                    // Vertical choices wait for their motion to finish before Reset: Attack if
                    // flagged, else Move up for 2 and down for 4.
                    if (attack) yield return StartCoroutine(Attack()); else if (sl == 2) yield return StartCoroutine(Move(true)); else if (sl == 4) yield return StartCoroutine(Move(false));
                    break;
            }
            
        }
        StartCoroutine(Reset(decide));
    }
    /// <summary>
    /// A linear fade from the current alpha to zero over sec, e.g. from 0.6 it is 0.3 at the
    /// halfway point.
    /// </summary>
    public IEnumerator Vanish(int sl, float sec)
    {
        float t=0;
        float oa = buttonImg[sl].color.a;
        while (t < 1)
        {
            t += Time.deltaTime / sec;
            float a = oa - t * oa;
            Color c = buttonImg[sl].color;
            c.a = a;
            buttonImg[sl].color = c;
            yield return null;
        }
    }
    /// <summary>
    /// Over 0.3 s the panel moves 40 units along its up axis and shrinks toward zero; attack is
    /// then cleared, so it fires once per setting.
    /// </summary>
    public IEnumerator Attack()
    {
        float t = 0;
        Vector3 opos= Grect[0].position;
        Vector3 tpos=opos + Grect[0].up * 40;
        while (t < 1)
        {
            t += Time.deltaTime / 0.3f;
            Grect[0].position = Vector3.Lerp(opos, tpos, t);
            Grect[0].localScale = new Vector3(1 - t, 1 - t, 1);
            yield return null;
        }
        attack = false;
    }
    public IEnumerator Move(bool up)
    {
        float t = 0;
        Vector3 opos = Grect[0].position;
        // Up moves 10 units and scales to 0.75; down moves -10 and scales to 1.12.
        float dist = 10;float sc = -0.25f;if (!up) { dist = -dist; sc = 0.12f; }
        Vector3 tpos = opos + Grect[0].up * dist;
        while (t < 1)
        {
            t += Time.deltaTime / 0.3f;
            Grect[0].position = Vector3.Lerp(opos, tpos, t);
            Grect[0].localScale = new Vector3(1 +  t*sc, 1 + t*sc, 1);
            yield return null;
        }
    }
     public IEnumerator Item()//アイテム処理終了後にパネルのシーンに戻る
    {
        Debug.Log("item0");
        // Guards against re-entry while an item run is active.
        if (state == Astate.item) yield break;
        state = Astate.item;
        for (int i = 1; i < 5; i++) StartCoroutine(Vanish(i, 0.15f));

        StartCoroutine(I.Run(false, 0)); //scenenable
        float t = 0;

        while (t <1)
        {
            // At 2.4 per second this phase lasts about 0.42 s, ending at a scale of 28, a rotation
            // of 90 and an alpha near 0.95.
            t += Time.deltaTime * 2.4f;
            Grect[0].localScale = new Vector3(1 + 27*t, 1 + 27*t, 1); Grect[0].eulerAngles = new Vector3(Grect[0].eulerAngles.x, Grect[0].eulerAngles.y,  t*90);
            buttonImg[0].color = new Color(buttonImg[0].color.r, buttonImg[0].color.g, buttonImg[0].color.b, 1-t*0.05f);
            yield return null;
        }
        Ani.Stop();
        yield return null;
        while (I.item) yield return null;
       // Direction 0 matches no case in Chosen, so only ChoiceEnd(0) and Reset(false) run.
       StartCoroutine( Chosen(0));//scenereset
        t = 1;
        while (t > 0)
        {
            t -= Time.deltaTime*2.4f;
            Grect[0].eulerAngles = new Vector3(Grect[0].eulerAngles.x, Grect[0].eulerAngles.y, t * 90);
            yield return null;
        }
        Ani.enabled = false;Ani.enabled = true;
        // Returning to off lets Point accept a new press.
        state = Astate.off;
    }
    /// <summary>
    /// An endless loop, stopped only by Aset(false) through centerCo.
    /// </summary>
    IEnumerator CenterRot()
    {
        bool flg = false;
        OnTime = 0;
       
        while (true)
        {  //中央円回転
            float a = buttonImg[0].color.a;
            // Rd drifts by Rc each frame and feeds Ro; Rc flips sign when Ro rises past 200 or
            // falls below -100, so the spin speeds up, slows and reverses, scaled by the center's
            // alpha.
            Ro += Rd / 20;Rd += Rc;  
            Ptra.Rotate(0, 0, Ro * Time.deltaTime*a - Rc * 10);
            if ((Ro > 200 && Rc > 0) || (Ro < -100 && Rc < 0)) Rc *= -1;
            if(I)OnTime += Time.deltaTime;
            // flg lets this fire once per CenterRot run, after 7 s of OnTime with no new press.
            if(OnTime > 7&& !flg)
            {
                I.PL.F_Wait();
                flg = true;
            }
            yield return null;
        }

    }
    /// <summary>
    /// For (3,2): x 9, y 4, ratio 2.25, so it is not diagonal and it is horizontal.
    /// </summary>
    bool[] AxisCheck(Vector3 d,float capa)//横成分と縦成分(絶対値,2乗でもよい)   capa倍違う場合は縦移動・横移動を開始
    {
        bool[] ans=new bool[2];
        float x = d.x * d.x;
        float y = d.y * d.y;
        ans[0] = ((y / x) < capa) && ((x / y) < capa);
        ans[1] = x < y;
        return ans;
    }
    public void Aset(bool t)
    {
        if(Heart) StartCoroutine(Heart.Aset(t));
        if (t)
        {
            Grect[0].gameObject.SetActive(true);
            for (int i = 1; i < buttonImg.Length; i++) buttonImg[i].enabled=But[i];
            // Acts only on a change, so a repeated Aset(true) doesn't stack CenterRot loops or
            // restart the particles.
            if (on != t)
            {
                on = t; par.Play();
                StartCoroutine(Reset(false));
                centerCo = StartCoroutine(CenterRot());
            }
        }
        else
        {
            if (on != t)
            {  par.Stop();
                if(centerCo!=null)StopCoroutine(centerCo);
            }
        }
        on = t;
    }
    /// <summary>
    /// Stores the caller's array reference, so later edits to it change which choices appear; it
    /// must run before any animation reads But.
    /// </summary>
    public void ArrowSet(bool[] oo,int ty)
    {
        type=ty;
        But = oo;
    }
}
