/*
 * Runs one turn-based battle as a set of coroutines that hand control to each other through
 * PL.SceneSub[2], where -1 means the enemy acts next, 0 the player and 2 the friend. SlaveStart
 * wires up the shared controllers taken from the PlayerCtrl and starts SetScene, which loads the
 * enemy and calls TurnEnd; every action coroutine finishes by setting SceneSub[2] and calling
 * TurnEnd again, so the loop runs player, enemy, friend (when one is present), then player again.
 * Each action waits on SEN.isEnd before the next step, so messages and effects stay in order.
 * Battle progress is written back through JsDataManager at every turn end. E_Dead and BattleEnd
 * hand out rewards and choose the next mode through PL2.MG.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityScript.Lang;

[System.Serializable]
public class BattleMG : MonoBehaviour
{
    /// <summary>
    /// Sound effects by index as used below: 0 and 1 are the player and enemy dodge sounds, 2 is
    /// escape, 3 is a hit on the enemy, 5 and 6 are the critical sounds, 7 to 9 open the player,
    /// enemy and friend attacks, 10 is a failed escape, and 11 and 12 open an enemy attack whose
    /// line comes from a unique action.
    /// </summary>
    public AudioClip[] SE;
    
    //おたすけ
    JsPlayer PL;
    JsPlayerSub PL2;
    public GraphicCtrl GrCt;
    SoundCtrl SonCt;
    public SentenceCtrl SEN;
    public EnameCtrl EN;
    PlayerCtrl P;
    public ItemListCtrl I;

    //DATA
    bool lvup;

    int ly;
    public int en;
    int fr;
    public Enemy enemy;
    Friend F;
    /// <summary>
    /// Three critical effects indexed by attacker: 0 for the player, 1 for the enemy and 2 for the
    /// friend. CriticalParticle, DestroyMG and SetScene all index into this array.
    /// </summary>
    public ParticleSystem[] CritPart;
    string Pname;
    public string Ename;

    //Calc
    public float pinch;
    public bool hard;
    /// <summary>
    /// playerEnd is what PlayerTurn polls to see that the chosen action has finished. choiceEnd
    /// makes Chosen accept only one choice until PlayerTurn clears it again.
    /// </summary>
    public bool playerEnd, choiceEnd;
    public bool[] skillAvailable;
    public bool skillReject;
    /// <summary>
    /// killed is set by E_Dead and isDead by IsDead; both stop TurnEndSub and the attack
    /// coroutines, so no further turn is started after the battle is decided.
    /// </summary>
    public bool avoid, killed, isDead;

    /// <summary>
    /// Copies the shared controllers off P, so P has to be assigned before this runs, as SlaveStart
    /// does.
    /// </summary>
    public virtual void Init()
    {
        PL = P.P;
        PL2 = P.P2;
        SonCt = P.Son;
        GrCt = P.GrCt;
        I = P.I;
        SEN = P.SEN;
    }
    /// <summary>
    /// Destroys the enemy display first, then the critical effects, and this object last, after the
    /// longest delay.
    /// </summary>
    public virtual void DestroyMG()
    {
        Destroy(EN.gameObject, 0.2f);
        for (int i = 0; i < 3; i++)
            Destroy(CritPart[i].gameObject, 0.3f);
        Destroy(this.gameObject, 1.2f);
    }
    // Use this for initialization
	public virtual IEnumerator SlaveStart (PlayerCtrl js) {
        // P is assigned before Init because Init reads every controller from it.
        P = js;
        Init();
        // Waits one frame before reading PL2.Layer and P.EN; the battle flow starts only after
        // that frame.
        yield return null;
        ly = PL2.Layer;
        EN = P.EN;
        StartCoroutine(SetScene());
	}
    public virtual IEnumerator SetScene()
    {
        //出現
        bool start = PL.E_Turn == 0;
        // A new fight with SceneSub[3] from 50 to 59 is part of a chain of battles. Each round
        // either ends the chain by setting the value to 60 or moves the counter up by one, and
        // then rolls a new enemy from P.LY.E_Series and saves it.
        if (start && PL.SceneSub[3] >= 50 && PL.SceneSub[3] < 60)
        {
            Debug.Log((PL.SceneSub[3]-49) + ": nth battle");
            // The chance to end the chain grows by 0.3 per step: 51 gives 0, 52 gives 0.3, 53
            // gives 0.6, 54 gives 0.9, and 55 or more always ends the chain.
            float pos = ((PL.SceneSub[3] - 51) * 30f) / 100f;
            if (UnityEngine.Random.value < pos)
                PL.SceneSub[3] = 60;
            else
                PL.SceneSub[3]++;

            PL2.EnemyId = RandomOne.Int(P.LY.E_Series);
            JsDataManager.SaveSceneSub(PL2);
            EN.Reset();
        }
        en = PL2.EnemyId;
        // scopeFlg is 1 only when SceneSub[1] is below 2 and BattleScope is set, 2 whenever
        // SceneSub[1] is 2 or more, and otherwise 0.
        int scopeFlg=0;
        if (PL.SceneSub[1] < 2 && PL2.BattleScope)
            scopeFlg = 1;
        else if (PL.SceneSub[1] >= 2)
            scopeFlg = 2;
        EN.Run(3,scopeFlg, PL2.EnemyId);
        yield return null;
        enemy = EN.E;
        BGM();
        Pname = JsDataManager.GetName(PlayerName.first);
        Ename = enemy.Name;
        // The enemy's HP, strength multiplier, damage reduction and skill cooldowns are reset only
        // at the first turn (E_Turn == 0). A battle resumed from saved data keeps the values it
        // had.
        if (start)
        { 
            PL.E_HP = enemy.HP;
            PL.E_Str = 1;
            PL.E_Reduce = 0;
            PL.E_ReduceTurn = 0;
            PL.SkillCooling = new int[2];
            P.SystemMessage(new string[] { Ename + "が現れた" }, 0.8f ,0);
        }
        // The enemy HP bar is drawn only when SceneSub[1] is below 2; E_Damage uses the same
        // check.
        if(PL.SceneSub[1]<2)
            EN.BarDraw((float)PL.E_HP);
        GrCt.Set(null, Color.white, 0, Vector3.zero, 1);
        yield return null;
        int para = 0;
        // When ly is 4, the effect is attached to the second parameter label instead of the first.
        if (ly == 4)
            para = 1;
        Transform target = P.ParaNameTexs[para].transform;
        GameObject obj = Instantiate(Resources.Load("Effect/ParaRect")) as GameObject;
        obj.transform.SetParent(target, false);

        // Only the player and enemy critical effects are moved under P; index 2 stays where it is.
        for (int i = 0; i < 2; i++)
            CritPart[i].transform.SetParent(P.transform, false);

        //2戦目以降戻ってきた直後の数ターン目
        if (PL.SceneSub[2] == 1)
        {
            // SceneSub[2] == 1 is cleared to 0 before the attack. That lets E_Damage run its arm
            // check and makes TurnEnd hand the next turn to the player after this half-strength
            // opening attack.
            PL.SceneSub[2] = 0;
            StartCoroutine(P_Attack(0.5f));
            yield return null;
            while(!SEN.isEnd)
                yield return null;
        }

        // TurnEnd runs only after the opening attack's messages have finished, because of the wait
        // on SEN.isEnd above.
        TurnEnd();
    }
    public virtual void TurnEnd()
    {
        StartCoroutine(TurnEndSub());
        
    }
    /// <summary>
    /// Runs between every two actions: it saves the battle, waits for the message queue to empty,
    /// recomputes pinch and then starts whichever side SceneSub[2] names. A value other than -1, 0
    /// or 2 starts no turn.
    /// </summary>
    public virtual IEnumerator TurnEndSub()
    {
        // Saving before anything else means a reload resumes at the actor already stored in
        // SceneSub[2].
        JsDataManager.SaveScene(PL);
        yield return null;
        while(!SEN.isEnd)
            yield return null;

        // Once the player or the enemy has fallen, the turn chain stops here and death or victory
        // handling takes over.
        if (isDead)
            yield break;
        if (killed)
            yield break;

        fr = PL.Friend;
        // F is looked up only when fr is nonzero, which is why every use of F below sits behind a
        // fr check or on the friend's turn.
        if (fr != 0)
            F = P.FL.Id[fr];

        // pinch rises as the player's HP ratio falls. For example, 10 HP out of a maximum of 100
        // gives 0.10, which is under 0.15 but not under 0.08, so pinch is 2. It scales dodge and
        // critical chances in all three attack methods.
        float PHP = (float)PL.HP / (float)P.PM[4];
        if (PHP < 0.08f)
            pinch = 3;
        else if (PHP < 0.15f)
            pinch = 2;
        else if (PHP < 0.25f)
            pinch = 1;
        else
            pinch = 0;

        Debug.Log("Pinch:" + pinch);

        int action = PL.SceneSub[2];
        if (action == -1)
            EnemyTurn();
        else if (action == 0)
            StartCoroutine(PlayerTurn());
        else if (action == 2)
            F_Turn();
    }
    /// <summary>
    /// Shows the command choice and waits until Chosen sets playerEnd. If the item menu is
    /// cancelled or a skill is refused, this instance quits and Chosen starts a fresh PlayerTurn.
    /// On success it applies the per-turn effects and passes the turn to the enemy.
    /// </summary>
    public virtual IEnumerator PlayerTurn()
    {
        Debug.Log("P");
        if (isDead)
            yield break;

        playerEnd = false;
        choiceEnd = false;
        skillReject = false;
        SENobj sen = new SENobj();
        CHOobj cho = new CHOobj();
        cho = I.SkillPNset(false);
        //ビルドは選択不可
        if(P.P.SceneSub[1] >=2)
        {
            // When SceneSub[1] is 2 or more, the second choice is disabled, and when it is exactly
            // 4 the first choice is disabled too.
            cho.updown[1] = false;
            //絶怒流は逃げるできない
            if(P.P.SceneSub[1] == 4)
                cho.updown[0] = false;
        }

        skillAvailable = cho.PNactive;
        sen.auto = false;
        sen.choice = true;
        sen.color = 0;
        sen.sentType = 1;
        sen.tex = new string[] { " " };
        sen.sec = new float[1];

        SEN.Stack(sen);
        StartCoroutine(SEN.StackCho(cho));
        // This loop is the only place that reads skillReject and itemCancel, so Chosen has to keep
        // those flags set until this loop has seen them.
        while (!playerEnd)
        {
            if (I.itemCancel||skillReject)
                yield break;
            yield return null;
        }

        // E_Turn counts completed player turns; P_Escaping uses it, and it is also what marks
        // later visits to SetScene as not being the first turn.
        PL.E_Turn++;

        // Skill cooldowns go down by one per player turn and never below zero; P_Skill sets them
        // to the skill's Cooling value.
        for (int i = 0; i < 2; i++)
            P.P.SkillCooling[i] = Mathf.Max(P.P.SkillCooling[i] - 1, 0);

        // VoiceTurn goes down only on a coin flip, so the effect lasts a random number of turns;
        // P.Voice(-1) is called when it reaches zero.
        if (PL.VoiceTurn > 0)
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                PL.VoiceTurn--;
                if (PL.VoiceTurn == 0)
                    P.Voice(-1);
                yield return null;
            }
        }

        // Per-turn effects for P.PZN (1 damage) and P.DTD (ChangeValue1(6, -1, ...)) are applied
        // after the action and before the enemy moves.
        if (P.PZN)
            P.Damage(1,false,true);

        if (P.DTD)
            P.ChangeValue1(6, -1, false, true, true);

        yield return null;

        // Hands the next action to the enemy.
        PL.SceneSub[2] = -1;
        TurnEnd();
    }
    /// <summary>
    /// Called with the selected command: 3 attacks, 0 and 1 use a skill slot, 4 tries to escape,
    /// and 5 finishes an item use. Any other value only locks the choice.
    /// </summary>
    public virtual IEnumerator Chosen(int c)
    {
        // choiceEnd blocks a second selection in the same turn; it is cleared only when PlayerTurn
        // starts again.
        if (choiceEnd) yield break;
        choiceEnd = true;

        switch(c)
        {
            case 3:
                StartCoroutine(P_Attack(1));
                break;
            case 0:
            case 1:
                if (!skillAvailable[c])
                {
                    // The two empty frames let the waiting PlayerTurn loop see skillReject and
                    // quit before the new PlayerTurn clears the flag. Without them two PlayerTurn
                    // loops could run at once.
                    skillReject = true;
                    yield return null;
                    yield return null;
                    StartCoroutine(PlayerTurn());
                    yield break;
                }
                StartCoroutine(P_Skill(c));
                break;
            case 4:
                StartCoroutine(P_Escaping());
                break;
            case 5:
                // A cancelled item menu sends control back to a fresh PlayerTurn once itemCancel
                // is cleared; the old PlayerTurn has already quit on the same flag.
                if (I.itemCancel)
                {
                    while (I.itemCancel)
                        yield return null;

                    Debug.Log("ItemCancelEnd");
                    StartCoroutine(PlayerTurn());
                    yield break;
                }

                // After the fixed delay, the item's messages must finish before playerEnd lets
                // PlayerTurn move on.
                yield return new WaitForSeconds(0.85f);
                Debug.Log("ItemUse!");

                while (!SEN.isEnd)
                    yield return null;
                    
                playerEnd = true;
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// pre scales the player's strength: 1 for a normal attack and 0.5 for the opening attack in
    /// SetScene. The method stacks the attack messages, then applies damage or plays the dodge
    /// effect, and sets playerEnd unless the enemy died.
    /// </summary>
    public virtual IEnumerator P_Attack(float pre)
    {
        bool avoid;
        bool critical;

        int STR = P.PM[0];
        if (ly == 4) STR = P.PM[1];

        // The enemy dodges 13%, 7% or 1% of the time at pinch 0, 1 or 2, and never at pinch 3
        // because the limit is negative. Criticals go from 8% up to 26%.
        avoid = UnityEngine.Random.value < 0.13f - pinch * 0.06f;
        critical = UnityEngine.Random.value < 0.08f + pinch * 0.06f;

        // The integer Random.Range excludes its upper bound. With STR 12 and pre 1 it gives -3 to
        // 2, so damage is 9 to 14; a critical adds Range(7, 10), that is 7 to 9 more.
        int dmg = (int)Mathf.Max(1, STR * pre + UnityEngine.Random.Range(-1 - STR / 6, 2 + STR / 8));

        if (critical)
            dmg += UnityEngine.Random.Range(STR / 3 +3, STR / 2 +4);

        SENobj sen = new SENobj();
        sen = AttackSentence(0, critical, avoid, false, false, dmg);
        sen.NoChoice(1, true, 0);
        SEN.Stack(sen);

        yield return new WaitForSeconds(0.5f);

        if (critical)
            yield return StartCoroutine(CriticalParticle(0));
        
        if (!avoid)
        {
            E_Damage(dmg);
            yield return null;
            // If the hit killed the enemy, playerEnd stays false and E_Dead drives the rest of the
            // battle.
            if (killed)
                yield break;
        }
        else
            Avoid(false);

        playerEnd = true;
        yield break;
    }
    /// <summary>
    /// On success it clears SceneSub[3] and ends the battle. On failure it stacks a two-line
    /// message and sets playerEnd, so PlayerTurn goes on to the enemy's turn.
    /// </summary>
    public virtual IEnumerator P_Escaping()
    {
        Debug.Log("Escaping...");
        Sprite im = EN.img;
        yield return new WaitForSeconds(0.3f);

        // The second argument to Dice.Roll grows by one for each completed player turn.
        if (Dice.Roll(2, (3 + PL.E_Turn)))
        {
            P.SystemMessage(new string[] { Pname + "は逃げ出した！" }, 0.8f, 0, SE[2]);
            StartCoroutine(GrCt.ParaPara(1, new Sprite[] { im, im, im, im, im, im }, new Color[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, 0.8f), new Color(1, 1, 1, 0.6f), new Color(1, 1, 1, 0.4f), new Color(1, 1, 1, 0.2f), new Color(1, 1, 1, 0) }, new Vector3[] { new Vector3(3, 1), new Vector3(-2, 0), new Vector3(0, 3), new Vector3(4, -2), new Vector3(1, 1), new Vector3(0, 0) }, new float[] { 1f, 0.85f, 0.7f, 0.5f, 0.3f, 0f }, 0.05f));
            yield return new WaitForSeconds(0.4f);
            // Clearing SceneSub[3] makes BattleEnd take the normal-battle branch even if this
            // fight came from a chain or a drama.
            PL.SceneSub[3] = 0;
            StartCoroutine(BattleEnd());
        }
        else
        {
            SENobj sen = new SENobj();
            sen.NoChoice(1, false, 0);
            sen.tex = new string[] { Pname + "は逃げ出した！", "しかし回り込まれてしまった！" };
            sen.sec = new float[] { 0.6f, 1.0f };

            sen.SE = new AudioClip[] { SE[2], SE[10] };
            SEN.Stack(sen);

            StartCoroutine(GrCt.ParaPara(1, new Sprite[] { im, im, im, im, im, im, im, im, im, im, im, im }
                                , new Color[] { new Color(1, 1, 1, 1)
                                                                    , new Color(1, 1, 1, 0.8f)
                                                                    , new Color(1, 1, 1, 0.5f)
                                                                    , new Color(1, 1, 1, 0.2f)
                                                                    , new Color(1, 1, 1, 0f)
                                                                    , new Color(1, 1, 1, 0f)
                                                                    , new Color(1, 1, 1, 0f)
                                                                    , new Color(1, 1, 1, 0.15f)
                                                                    , new Color(1, 1, 1, 0.4f)
                                                                    , new Color(1, 1, 1, 0.65f)
                                                                    , new Color(1, 1, 1, 0.9f)
                                                                    , new Color(1, 1, 1, 1) }
                                , new Vector3[] { new Vector3(3, 0), new Vector3(2, 3), new Vector3(1, -2), new Vector3(0, 1), new Vector3(-3, -4), new Vector3(-2, -2), new Vector3(-1, -5), new Vector3(3, -6), new Vector3(2, -1), new Vector3(0, 4), new Vector3(0, 10), new Vector3(0, 0) } 
                                , new float[] { 1f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.45f, 0.8f, 1.4f, 1.5f, 1f }, 0.05f));
            yield return new WaitForSeconds(0.6f);

            playerEnd = true;
        }
    }
    /// <summary>
    /// Looks up the skill id stored in the chosen slot and waits for the skill effect to finish
    /// before starting the cooldown and setting playerEnd.
    /// </summary>
    public virtual IEnumerator P_Skill(int s)
    {
        yield return null;
        ItemList list = P.IL;
        int sk = PL.Skill[s];

        yield return StartCoroutine(I.SkillEffect(list.SkillList[sk]));
        PL.SkillCooling[s] = list.SkillList[sk].Cooling;

        playerEnd = true;
    }
    /// <summary>
    /// pe true means the player dodged, which shakes the player's heart and panel; false shakes the
    /// enemy graphic. pow picks a random shake direction.
    /// </summary>
    public virtual void Avoid(bool pe)
    {
        int pow = 1;
        if (UnityEngine.Random.value > 0.5f)
            pow = -1;

        if (pe)
        {
            StartCoroutine(P.Shaked(P.heartR, 200, pow, 0, 0, false, false));
            StartCoroutine(P.Shaked(P.panelR, 200, pow, 0, 0, false,false));
            SonCt.SEplay(SE[0], 1f);
        }
        else
        {

            StartCoroutine(GrCt.Shaked(1, 100f, (float)pow, 0f, 0));
            SonCt.SEplay(SE[1], 1f);
        }
    }
    /// <summary>
    /// Unique action 0 has its own roll. If that fails, a normal attack is used when its roll
    /// succeeds or when there is no unique action beyond index 0. Otherwise an index from 1 to
    /// Length-1 is picked, since Random.Range excludes the upper bound.
    /// </summary>
    public virtual void EnemyTurn()
    {
        Debug.Log("E");
        if (Dice.Roll(2, enemy.UAp)&& enemy.UAtype.Length != 0)
        {
            StartCoroutine(E_UniqueAction(0));
        }
        else if (Dice.Roll(2, enemy.NAp) || enemy.UAtype.Length < 2)
        {
            StartCoroutine(E_Attack(string.Empty,-1,false));
        }
        else
        {
            int a = UnityEngine.Random.Range(1, enemy.UAtype.Length);
            StartCoroutine(E_UniqueAction(a));
        }
    }
    /// <summary>
    /// st replaces the opening line when the attack comes from a unique action. emo is a parameter
    /// type to apply on hit, or -1 for none, and the value 4 also rules out dodges and criticals.
    /// noAvoid rules out the dodge alone.
    /// </summary>
    public virtual IEnumerator E_Attack(string st,int emo,bool noAvoid)
    {
        bool avoid;
        bool critical;
        bool guard = false;
        int dmg = 0;
        bool guardDeath = false;

        // E_Str multiplies the enemy's base strength; cases 6 and 8 of E_UniqueAction set it, and
        // it goes back to 1 after this attack.
        int STR = (int)(enemy.Str * PL.E_Str);

        // The player's dodge chance is 12%, 24%, 36% or 48% at pinch 0 to 3, while the enemy's
        // critical chance drops from 10% to 1%.
        avoid = UnityEngine.Random.value < 0.12f + pinch * 0.12f && emo != 4 && !noAvoid;
        critical = UnityEngine.Random.value < 0.1f - pinch * 0.03f && emo != 4;

        if (!avoid)
        {
            // With STR 20 the spread is Range(-6, 4), so damage is 14 to 23; a critical adds
            // Range(8, 13), that is 8 to 12.
            dmg = Mathf.Max(1, STR + UnityEngine.Random.Range(-1 - STR / 4, 1 + STR / 6));

            if (critical)
                dmg += UnityEngine.Random.Range(STR / 3 + 2, STR / 2 + 3);

            Debug.Log("E_Dmg" + dmg);

            // The fr check comes first so F is only read when it was set. A cover roll happens
            // only when fr is 4 or more. Every hit that is not covered has E_Reduce taken off,
            // which may bring it down to 0.
            if (fr != 0 && F.Cover2D[P.F_Class] != 0)
            {
                if (fr >= 4)
                {
                    guard = Dice.Roll(2, F.Cover2D[P.F_Class] + (int)pinch);

                    if (guard)
                    {
                        // The friend is more likely to fall when the hit is large compared with
                        // its guard points. With guardPoint 10, a hit of 8 gives a 10% chance, 12
                        // gives 24% and 16 gives 50%.
                        float deathline = 0.5f;
                        int guardPoint = (int)(F.Cover[P.F_Class] + F.CoverGrow[P.F_Class] * PL2.FriendLV[fr]);
                        if (dmg <= guardPoint * 1.5f)
                        {
                            deathline = 0.24f;
                            if (dmg <= guardPoint)
                                deathline = 0.1f;
                        }
                        guardDeath = UnityEngine.Random.value < deathline;
                        Debug.Log("death%" + deathline);
                    }
                    else
                        dmg = Mathf.Max(0, dmg - PL.E_Reduce);
                }
                else
                    dmg = Mathf.Max(0, dmg - PL.E_Reduce);
            }   
            else
                dmg = Mathf.Max(0, dmg - PL.E_Reduce);
        }

        //敵のSentenceSet
        SENobj sen = new SENobj();
        sen = AttackSentence(1, critical, avoid, guard, guardDeath, dmg);

        // A unique action's text replaces the opening line; its length is measured again, and SE
        // 11 or 12 is used depending on whether a parameter type was passed.
        if (st != string.Empty)
        {
            Debug.Log("E_NA by E_Skill");
            sen.tex[0] = st;
            sen.sec[0] = SEN.CalcSec(st);

            if (emo == -1)
                sen.SE[0] = SE[11];
            else
                sen.SE[0] = SE[12];
        }
        sen.NoChoice(1, true, 0);
        SEN.Stack(sen);

        // Half the opening line's time plus 0.1 seconds, so the result is shown while the message
        // is still playing; a critical waits the same time again.
        float wait = (sen.sec[0] / 2) + 0.1f;
        yield return new WaitForSeconds(wait);

        if (critical)
        {
            StartCoroutine(CriticalParticle(1));
            yield return new WaitForSeconds(wait);
        }

        if (avoid)
        {
            Avoid(true);
        }
        else if (guard)
        {
            StartCoroutine(P.F_Cover(dmg, guardDeath));
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            P.Damage(dmg,false,false);
            if (emo != -1)
                P.ConvertPara(emo,true,true,false);
            P.CheckArmBreak(1);
            yield return null;
            if (isDead)
                yield break;
        }

        // Resetting E_Str here means a strength boost lasts for one attack only.
        PL.E_Str = 1;
        // A friend that did not cover acts next; otherwise the player acts, so a covering friend
        // gives up its turn.
        if (fr != 0 && !guard)
            PL.SceneSub[2] = 2;
        else
            PL.SceneSub[2] = 0;

        TurnEnd();
        yield break;

    }
    /// <summary>
    /// Runs enemy action a from the enemy's UA arrays, replacing the $E and $P placeholders in its
    /// text. Cases that start E_Attack or cancel leave straight away because those paths call
    /// TurnEnd themselves.
    /// </summary>
    public virtual IEnumerator E_UniqueAction(int a)
    {

        SENobj sen = new SENobj();
        sen.NoChoice(1,true,0);

        int act = (int)enemy.UAtype[a];
        string str = SetEname(enemy.UAtex[a]);
        str = SetPname(str);
        int val = (int)enemy.UAval[a];

        switch (act)
        {
            //種別:瘴気呪など
            case 0:case 1:case 2:case 3:
                // Action types 0 to 3 are passed as the first argument to P.EmoDamage, and the
                // damage starts halfway through the opening line.
                sen.tex = new string[2];
                sen.tex[0] = Ename + "の攻撃！";
                sen.tex[1] = str;
                sen.sec = new float[] { 0.6f, SEN.CalcSec(str) };
                SEN.Stack(sen);
                yield return new WaitForSeconds(sen.sec[0]/2);
                P.EmoDamage(act, val, true);
                break;
            case 4://たじかげの攻撃
                // val is used as E_Attack's emo, so a value of 4 makes an attack that can neither
                // be dodged nor critical.
                StartCoroutine(E_Attack(str,val,false));
                yield break;
            case 5://魅了など
                break;
            case 6://たじかげの増大
                // val is read in tenths and multiplies the current E_Str; for example, 15 makes
                // the next attack 1.5 times stronger, and that attack cannot be dodged.
                P.P.E_Str *= UnityBuiltins.parseFloat(val)/10;
                StartCoroutine(E_Attack(str, -1,true));
                yield break;
            case 7://特殊な喋り
                // If the voice is already val, the action is dropped and the enemy rolls its turn
                // again.
                if (PL.Voice == val)
                {
                    CancelAction(true);
                    yield break;
                }
                sen.tex = new string[] { str };
                sen.sec = new float[] { SEN.CalcSec(str) };
                SEN.Stack(sen);
                P.Voice(val);
                break;
            case 8://たじかげの増強発動
                //9と同じ演出
            case 9://通常攻撃以外必ず喰らう攻撃
                // Case 8 sets E_Str outright instead of multiplying it. The boost waits for the
                // next E_Attack, which resets it after use.
                if (act == 8)
                    P.P.E_Str = UnityBuiltins.parseFloat(val) / 10;
                sen.tex = new string[2];
                sen.tex[0] = Ename + "の攻撃！";
                sen.tex[1] = str;
                sen.sec = new float[] { 0.6f, SEN.CalcSec(str) };
                SEN.Stack(sen);
                break;
            default:
                break;
        }

        //2戦目以降ならラストシーンの味方に戻る
        if (fr != 0)
            PL.SceneSub[2] = 2;
        else
            PL.SceneSub[2] = 0;

        // After a unique action the friend acts next if there is one; otherwise the player acts.
        TurnEnd();
        yield break;
    }
    /// <summary>
    /// Makes the same side roll its action again; the friend and enemy cases call this when a skill
    /// would have no effect.
    /// </summary>
    public virtual void CancelAction(bool enemy)
    {
        if (enemy)
            EnemyTurn();
        else
            F_Turn();
    }
    /// <summary>
    /// The first roll happens only when F_Class is 1. Under pinch the pinch action's roll uses 3 +
    /// 2 × pinch. The last two branches choose between a normal attack and skill 1 to Length-1 the
    /// same way EnemyTurn does.
    /// </summary>
    public virtual void F_Turn()
    {
        Debug.Log("F");

        // A pinch of 0 skips the pinch action completely.
        if (P.F_Class == 1 && Dice.Roll(2, F.HigherAction2D))
        {
            StartCoroutine(F_UniqueAction(0));
        }
        else if (pinch > 0 && Dice.Roll(2, (3 + (int)(pinch * 2))))
        {
            StartCoroutine(F_UniqueAction(F.PinchAction));
        }
        else if (Dice.Roll(2, F.NormalAttack2D) || F.SkillType.Length < 2)
        {
            StartCoroutine(F_Attack(string.Empty));
        }
        else
        {
            int sk = UnityEngine.Random.Range(1, F.SkillType.Length);
            StartCoroutine(F_UniqueAction(sk));
        }
    }
    public virtual IEnumerator F_Attack(string st)
    {
        bool avoid;
        bool critical;

        // The friend's strength grows in a straight line with its level: Str + StrGrow × FriendLV
        // for the current class.
        int STR = (int)(F.Str[P.F_Class] + F.StrGrow[P.F_Class] * PL2.FriendLV[fr]);

        // The enemy dodges the friend 20% down to 14% of the time. The friend's critical chance
        // goes from 8% up to 83% at pinch 3.
        avoid = UnityEngine.Random.value < 0.2f - pinch * 0.02f;
        critical = UnityEngine.Random.value < 0.08f + pinch * 0.25f;
        int dmg = Mathf.Max(1, STR + UnityEngine.Random.Range(-1 - STR / 6, 2 + STR / 8));

        if (critical)
           dmg += UnityEngine.Random.Range(STR / 3 + 3, STR / 2 + 4);

        SENobj sen = new SENobj();
        sen = AttackSentence(2, critical, avoid, false, false, dmg);
        if (st != string.Empty)
            sen.tex[0] = st;
        sen.NoChoice(1, true, 0);

        float wait = (sen.sec[0] / 2) + 0.1f;
        SEN.Stack(sen);
        yield return new WaitForSeconds(wait);

        if (critical)
        {
            StartCoroutine(CriticalParticle(2));
            yield return new WaitForSeconds(wait);
        }

        if (!avoid)
        {
            E_Damage(dmg);
            yield return null;
            if (killed)
                yield break;
        }
        else
        {
            Avoid(false);
        }
        P.F_Comment(0, 0.8f);

        //味方が攻撃したあと敵攻撃
        PL.SceneSub[2] = 0;
        // The friend always passes the turn back to the player.
        TurnEnd();
        yield break;
    }
    /// <summary>
    /// Runs friend skill a: it either damages the enemy, heals, restores a parameter, lowers
    /// incoming damage or sets the voice. Heal, guard and voice are cancelled and rolled again when
    /// they would change nothing.
    /// </summary>
    public virtual IEnumerator F_UniqueAction(int a)
    {
        SENobj sen = new SENobj();
        sen.NoChoice(1,false,0);
        int dmg;

        string str = F.SkillText[a];
        str = str.Replace("$F", F.Name);
        int point = F.SkillVal[a];


        Sk_P act = F.SkillType[a];

        switch (act)
        {
            case Sk_P.none:
                sen.tex = new string[2];
                sen.tex[0] = F.Name + "の攻撃！";
                sen.tex[1] = str;
                sen.sec = new float[] { 0.6f, SEN.CalcSec(str) };
                SEN.Stack(sen);
                break;
            case Sk_P.attack:
                sen.tex = new string[2];
                sen.tex[0] = str;
                // SkillVal is in tenths. With point 15 and a base strength of 10 the factor is 1.5
                // × 10 to 15, so 15 to 22 after the int cast.
                dmg = (int)(UnityBuiltins.parseFloat(point) / 10 * (F.Str[P.F_Class] + F.StrGrow[P.F_Class] * PL2.FriendLV[fr] + (UnityEngine.Random.value * 5)));
                sen.tex[1] = Ename + "に" + dmg + "のダメージを与えた！";
                sen.sec = new float[] { SEN.CalcSec(str), SEN.CalcSec(sen.tex[1]) };
                SEN.Stack(sen);
                yield return new WaitForSeconds(0.4f);
                E_Damage(dmg);
                break;
            case Sk_P.heal:
                // A heal at full HP is cancelled, so the friend chooses another action.
                if (PL.HP == P.PM[4])
                {
                    CancelAction(false);
                    yield break;
                }
                sen.tex = new string[] { str };
                sen.sec = new float[] { SEN.CalcSec(str) };
                SEN.Stack(sen);
                // Random.Range(-2, 4) changes the heal by -2 to +3.
                point += UnityEngine.Random.Range(-2, 4);
                P.Heal(point);
                break;
            case Sk_P.emo_heal:
                // point holds a type and a level: every 6 above the type adds one level. For
                // example, 14 becomes type 2 with p 3, and EmoDamage gets -3. This case stacks no
                // message.
                int p = 1;
                while (point >= 6)
                {
                    point -= 6;
                    p++;
                }
                P.EmoDamage(point, -p, true);
                break;
            case Sk_P.guard:
                // Only one reduction can be active at a time; while E_ReduceTurn is nonzero the
                // friend rolls again.
                if (PL.E_ReduceTurn != 0)
                {
                    CancelAction(false);
                    yield break;
                }
                StartCoroutine(P.Reduce(1, point));
                sen.tex[0] = str;
                sen.sec = new float[] { SEN.CalcSec(str) };
                SEN.Stack(sen);
                break;
            case Sk_P.voice:
                // Setting the voice it already has is cancelled, so the friend rolls again.
                if (PL.Voice == point)
                {
                    CancelAction(false);
                    yield break;
                }
                sen.tex = new string[] { str };
                sen.sec = new float[] { SEN.CalcSec(str) };
                SEN.Stack(sen);
                yield return null;
                P.Voice(point);
                break;
            default:
                break;
        }

        //味方が攻撃したあと敵攻撃
        if (F.SkillType[a] != Sk_P.none)
            P.F_Comment(0, 0.8f);
        
		// Only type none skips the friend's comment; every other finished skill shows it before
		// the turn goes back to the player.
		PL.SceneSub[2] = 0;
        TurnEnd();
        yield break;
    }
    /// <summary>
    /// Applies damage from either the player or the friend. It lowers E_HP, shakes the enemy,
    /// updates the bar and starts E_Dead once HP reaches zero.
    /// </summary>
    public virtual void E_Damage(float dmg)
    {
        int pow = 1;
        if (UnityEngine.Random.value > 0.5f)
            pow = -1;
        PL.E_HP -=(int)dmg;
        // The shake strength is 1.5 × damage but at least 50, so a 20-damage hit shakes at 50 and
        // a 40-damage hit at 60.
        StartCoroutine(GrCt.Shaked(1, Mathf.Max((dmg *1.5f), 50), (float)pow, 1f, 1));
        SonCt.SEplay(SE[3], 1f);
        if(PL.SceneSub[1] < 2)
            EN.BarDraw((float)PL.E_HP);

        // SceneSub[2] is 0 only during player attacks, because the friend's code sets it to 0
        // after calling this. So only the player's hits lead to CheckArmBreak(0).
        if (PL.SceneSub[2] == 0)
            P.CheckArmBreak(0);

        if (PL.E_HP <= 0)
            StartCoroutine(E_Dead());
    }
    /// <summary>
    /// Handles victory once. It waits for messages, works out the rewards, runs the friend's
    /// level-up and leaving rolls, applies the rewards in a fixed order, may drop an item, and then
    /// ends the battle.
    /// </summary>
    IEnumerator E_Dead()
    {
        Debug.Log("EnemyDied");

        // A second hit in the same fight can call this again; killed makes sure the rewards are
        // given only once.
        if (killed)
        {
            Debug.Log("overkilled");
            yield break;
        }
        killed = true;
        EN.Kill();

        while (!SEN.isEnd)
            yield return null;

        // The enemy's ExpDp picks a pair of multipliers from EN.List.ExpDpT: index 0 scales
        // experience and index 1 scales the second reward.
        float[] expdp = (float[])EN.List.ExpDpT[enemy.ExpDp];
        float ex = P.EXPcalc(16 * expdp[0],enemy.LV);
        // Experience gets -2 to +2 added and never falls below zero. dp gets the same spread and
        // is rounded down.
        int exp = (int)Mathf.Max(0, ex + UnityEngine.Random.Range(-2, 3));
        float dp = 14 * expdp[1] + UnityEngine.Random.Range(-2, 3);
        dp = Mathf.Floor(dp);

        P.SystemMessage(new string[] { Ename + "を倒した！" }, 1.2f);

        //味方
        if (fr != 0)
        {
            // More experience raises the friend's level-up chance by up to 0.20; 15 or less lowers
            // it by 0.05.
            float up = -0.05f;
            if (exp > 50)
                up = 0.20f;
            else if (exp > 30)
                up = 0.10f;
            else if (exp > 15)
                up = 0f;

            if (UnityEngine.Random.value < (F.LVup + up))
            {
                P.F_LVup();
            }
            else
            {
                P.F_Comment(2, 1f);
            }

            // A friend with fr below 4 may leave after the win, with one of its DeadText lines.
            if (fr < 4)
            {
                if (Dice.Roll(2, F.Cover2D[P.F_Class]))
                {
                    P.SystemMessage(new string[] { RandomOne.Str(F.DeadText) }, 1.0f);
                    yield return null;
                    P.GetFriend(0);

                }
            }
            
        }

        yield return null;

        while (!SEN.isEnd)
            yield return null;
        // dp is applied before experience, and the short pause keeps the two messages apart.
        P.ChangeValue1(7, (int)dp);
        yield return new WaitForSeconds(0.4f);
        P.ChangeValue1(8, exp);

        yield return null;

        // lvup is set through LVup, so this holds the flow until a level-up sequence has finished.
        while (lvup)
            yield return null;

        while (!SEN.isEnd)
            yield return null;

        //20%DROP
        if (UnityEngine.Random.value < 0.2f)
        {
            // One in five wins drops a random item from P.IL.DropList.
            int[] list = P.IL.DropList;
            int item = RandomOne.Int(list);
            P.GetItem(item);
            yield return null;
            while (!SEN.isEnd)
                yield return null;
        }

        StartCoroutine(BattleEnd());
    }
    /// <summary>
    /// Resets the per-battle values and picks the next mode through PL2.MG: 3 goes on to the next
    /// chained battle here, 2 opens the drama numbered by SceneSub[3], and 1 returns from a normal
    /// fight. It saves, and unless the chain goes on it changes scene.
    /// </summary>
    public virtual IEnumerator BattleEnd()
    {
        Debug.Log("End");
        // E_Turn 0 makes the next SetScene treat the fight as new; it also sets E_Str back to 1
        // and resets the reductions.
        PL.E_Turn = 0;
        PL.E_Str = 0;
        PL2.EnemyId = -1;

        //ドラマのあとの戦闘
        if (PL.SceneSub[3] != 0)
        {
            // Only chained battles keep E_Reduce here; the start branch of SetScene clears it for
            // the next fight anyway.
            EN.id = -1;
            //連戦
            if (PL.SceneSub[3] >= 50 && PL.SceneSub[3] < 60)
            {
                // Clearing killed lets TurnEndSub run turns again when SetScene restarts on this
                // same object for the next enemy.
                PL2.MG = 3;
                PL.SceneSub[2] = 0;
                killed = false;
            }
            else
            {
                PL.E_ReduceTurn = 0;
                PL.E_Reduce = 0;
                // A chain that ended with SceneSub[3] set to 60 lands here, so its drama id is 60.
                PL2.MG = 2;
                PL2.DramaId = PL.SceneSub[3];
            }
        }
        //通常戦闘
        else
        {
            PL.E_ReduceTurn = 0;
            PL.E_Reduce = 0;
            PL2.MG = 1;
        }

        JsDataManager.SaveScene(PL);
        JsDataManager.SaveSceneSub(PL2);
        // A chained battle stays in this scene and restarts SetScene without waiting for messages.
        if (PL2.MG == 3)
        {
            StartCoroutine(SetScene());
            yield break;
        }

        while (!SEN.isEnd)
            yield return null;

        StartCoroutine(P.ChangeScene());
        yield break;
    }
    public virtual void IsDead()
    {
        // Setting SceneSub[2] to 0 and saving means a reload puts the player first, not a
        // half-finished enemy or friend action.
        isDead = true;

        //たじかげの処理キャンセル
        PL.SceneSub[2] = 0;
        JsDataManager.SaveScene(PL);
    }
    /// <summary>
    /// Called from outside while a level-up runs; E_Dead waits while this flag is true.
    /// </summary>
    public virtual void LVup(bool on)
    {
        lvup = on;
    }
    public virtual void BGM()
    {
        // A nonzero SceneSub[0] chooses the BGM directly; otherwise the id is 5 × ly, so ly 4 uses
        // track 20.
        int i;
        //DramaBGM
        if (PL.SceneSub[0] != 0)
            i = PL.SceneSub[0];
        //BattleBGM
        else
            i = (5 * ly);
        StartCoroutine(SonCt.BGMplay(SonCt.GetBGM(i),false,1,true));
    }
    /// <summary>
    /// pla chooses the attacker, 0 for the player, 1 for the enemy and 2 for the friend. The lines
    /// are the opening line, "critical" when cri is set, the result (dodge, cover or damage), and
    /// the friend's fall line when gdD is set.
    /// </summary>
    public virtual SENobj AttackSentence(int pla,bool cri, bool av,bool gd,bool gdD, int dmg)
    {
        SENobj sen = new SENobj();
        // The line count is 2 plus one for a critical and one for a cover that kills the friend; a
        // critical covered hit that kills the friend has 4 lines.
        int l = 2;
        if (cri)
            l++;
        if (gdD)
            l++;

        sen.tex = new string[l];
        sen.sec = new float[l];
        sen.SE = new AudioClip[l];
        sen.auto = true;

        // l now points at the next free line, and it moves past the critical line when there is
        // one.
        l = 1;
        switch(pla)
        {
            case 0:
                sen.tex[0] = Pname + "の攻撃！";
                sen.SE[0] = SE[7];
                break;
            case 1:
                sen.tex[0] = SetPname(SetEname(RandomOne.Str(enemy.NAtex)));
                sen.SE[0] = SE[8];
                break;
            case 2:
                sen.tex[0] = F.Name + "の攻撃！";
                sen.SE[0] = SE[9];
                break;
        }

        if (cri)
        {
            sen.tex[1] = "クリティカル！";
            l++;
        }

        if (av)
        {
            if (pla == 1)
                sen.tex[l] = Pname + "は身をかわした！";
            else
                sen.tex[l] = Ename + "は身をかわした！";
        }
        else if (gd)
        {
            sen.tex[l] = F.Name + "が" + Pname + "の前に飛び出し\n攻撃を受け止めた！";
            if (gdD)
            {
                l++;
                sen.tex[l] = RandomOne.Str(F.DeadText);
            }
        }
        else
        {
            if (pla == 1)
                sen.tex[l] = Pname + "は " + dmg + " のダメージを受けた！";
            else
                sen.tex[l] = Ename + "に " + dmg + " のダメージを与えた！";
        }

        // Only the opening line's time is measured; every later line gets a fixed 0.8 seconds.
        sen.sec = new float[sen.tex.Length];
        for (int i = 1; i < sen.sec.Length; i++)
            sen.sec[i] = 0.8f;

        sen.sec[0] = SEN.CalcSec(sen.tex[0]);
        Debug.Log("E_Atk.Tex:" + sen.sec[0]);

        return sen;

    }
    public virtual void SetSkill(int i,int sk)
    {
        PL.Skill[i] = sk;
    }
    /// <summary>
    /// SetEname and SetPname fill the $E and $P placeholders in enemy and skill texts.
    /// </summary>
    public virtual string SetEname(string str)
    {
        Debug.Log("SetEname");
        return str.Replace("$E", Ename);
    }
    public virtual string SetPname(string str)
    {
        Debug.Log("SetPname");
        return str.Replace("$P", Pname);
    }
    /// <summary>
    /// Plays critical effect i for 0.4 seconds with SE 5, or SE 6 when i is 1 (the enemy's
    /// critical).
    /// </summary>
    public virtual IEnumerator CriticalParticle(int i)
    {
        CritPart[i].Play();
        int se = 5;
        if (i == 1)
            se = 6;
        SonCt.SEplay(SE[se], 1f);
        yield return new WaitForSeconds(0.4f);
        CritPart[i].Stop();
    }
    public virtual void Main()
    {		
	}
}
