/*
 * Runs a walking screen where each step moves PL.Depth by one, redraws the background for that
 * depth and then rolls for what happens there. SlaveStart sets up music, background and animator,
 * then calls GetMap and ImgDraw, clears the step counters and ends in Stand. Stand saves and
 * offers choices, and Chosen routes a pick to Way. Way plays the walk and calls AfterWalk, which
 * either starts a scene change or runs StatusCheck and returns to Stand. The choiceEnd flag drops
 * repeated input until Stand clears it, and isDead stops the loop after a walk.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System.Collections.Generic;
using System;

[System.Serializable]
public class FieldMG : MonoBehaviour
{
	private JsPlayer PL;

	private JsPlayerSub PL2;

	public PlayerCtrl P;

	public LyData LY;

	public int ly;

	public int ln;

	private bool lvup;

	public AudioClip[] SE;

	public int ahead;

	public int back;

	public int[] map;

	public List<int> eventPoint;

	public List<int> random;

	public int[] randomB;

	public int[] randomH;

	public int[] encounterB;

	public int[] encounterH;

	public int[] iconB;

	public int[] iconH;

	public bool choiceEnd;

	public bool loadScene;

	public bool isDead;

	public float walkTime;

	public GraphicCtrl Gra;

	public PanelCtrl PN;

	public FieldImg IMG;

	public Animator Ani;

	public SoundCtrl Sou;

	public SentenceCtrl SEN;

	public GameObject ICON;

	public ScopeCtrl Scope;

	/// <summary>
	/// Copies the references the other methods use from P, so it must run before any of them;
	/// SlaveStart calls it right after storing P.
	/// </summary>
	public virtual void Init()
	{
		PL = P.P;
		PL2 = P.P2;
		Sou = P.Son;
		Gra = P.GrCt;
		SEN = P.SEN;
		PN = SEN.PN;
	}

	public virtual void DestroyMG()
	{
		// The background and animator objects are destroyed after 0.3 s and this object after 1.2
		// s; Scope is destroyed at once if present.
		UnityEngine.Object.Destroy(IMG.gameObject, 0.3f);
		UnityEngine.Object.Destroy(Ani.gameObject, 0.3f);
		if (Scope)
		{
			UnityEngine.Object.Destroy(Scope.gameObject);
		}
		UnityEngine.Object.Destroy(gameObject, 1.2f);
	}

	public virtual IEnumerator SlaveStart(PlayerCtrl js)
	{
		P = js;
		Init();
		yield return null;
		yield return null;
		ly = PL2.Layer;
		ln = PL2.Lane;
		LY = P.LY;
		// Music track is 5 per layer plus one, e.g. layer 2 gives track 11; if that track is
		// already current, nothing changes.
		int bgm = 5 * ly + 1;
		if (Sou.id != bgm)
		{
			if (Sou.suspend > 0)
			{
				StartCoroutine_Auto(Sou.Resume(1f, true));
			}
			else
			{
				StartCoroutine_Auto(Sou.BGMplay(Sou.GetBGM(bgm), false, 1f, true, true, false));
			}
		}
		// The prefab path is built from the layer's background id, e.g. id 3 loads
		// "FieldBackGround/FieldIMG3".
		GameObject obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FieldBackGround/FieldIMG" + LY.BackGroundId)) as GameObject;
		IMG = obj.GetComponent<FieldImg>();
		Gra.BaseColor(IMG.baseColor);
		// Reuses a WayAnime object already in the scene before loading a new one, so a second
		// field does not add a duplicate.
		if (!Ani)
		{
			obj = GameObject.Find("WayAnime");
			if (!obj)
			{
				obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI/WayAnime")) as GameObject;
			}
			Ani = obj.GetComponent<Animator>();
		}
		RectTransform aniRect = Ani.GetComponent<RectTransform>();
		aniRect.SetParent(Gra.GetComponent<RectTransform>(), false);
		aniRect.anchoredPosition = new Vector2(0f, -160f);
		walkTime = 0.5f;
		yield return null;
		GetMap();
		yield return null;
		ImgDraw();
		// SceneSub[0] is the step counter that raises the odds in CheckEvent, so it starts from
		// zero on each field entry.
		int[] sceneSub = PL.SceneSub;
		for (int i = 0; i < sceneSub.Length; i++)
		{
			sceneSub[i] = 0;
		}
		Stand();
	}

	public virtual void GetMap()
	{
		eventPoint.Clear();
		map = new int[3];
		for (int i = 0; i < map.Length; i++)
		{
			map[i] = LY.Walkable[i];
		}
		// map[2] packs two flags: the low bit allows ahead and the rest allows back, e.g. 3 gives
		// ahead 1 and back 1, 2 gives ahead 0 and back 1.
		ahead = map[2] % 2;
		back = map[2] / 2;
		// eventPoint is filled in pairs (depth, index into D_Id), only for dramas whose end state
		// is below 2; CheckEvent walks it two at a time.
		int[] dramaEnd = PL2.GetDramaEnd(ly);
		for (int i = 0; i < LY.D_Happen.Length; i++)
		{
			if (dramaEnd[LY.D_Id[i]] < 2)
			{
				eventPoint.Add(LY.D_Happen[i]);
				eventPoint.Add(i);
			}
		}
		// R_Range, E_Range and I_Range hold flat [low, high] pairs, so each must have at least
		// twice as many entries as its list.
		int count = LY.R_List.Length;
		randomB = new int[count];
		randomH = new int[count];
		for (int i = 0; i < count; i++)
		{
			randomB[i] = LY.R_Range[i * 2];
			randomH[i] = LY.R_Range[i * 2 + 1];
		}
		count = LY.E_Id.Length;
		encounterB = new int[count];
		encounterH = new int[count];
		for (int i = 0; i < count; i++)
		{
			encounterB[i] = LY.E_Range[i * 2];
			encounterH[i] = LY.E_Range[i * 2 + 1];
		}
		count = LY.I_List.Length;
		iconB = new int[count];
		iconH = new int[count];
		for (int i = 0; i < count; i++)
		{
			iconB[i] = LY.I_Range[i * 2];
			iconH[i] = LY.I_Range[i * 2 + 1];
		}
		// Scope is only touched when FieldScope is non-zero, so it must be assigned in that case.
		if (PL2.FieldScope != 0)
		{
			Scope.Initialize(P);
		}
	}

	public virtual void AfterWalk()
	{
		ImgDraw();
		if (PL2.FieldScope != 0)
		{
			Scope.Draw();
		}
		// On an event the full save runs and loadScene is set, which makes Icon ignore later
		// calls; otherwise the step counter grows.
		if (CheckEvent())
		{
			PL2.MG = 2;
			Save(true);
			loadScene = true;
			StartCoroutine_Auto(P.ChangeScene());
		}
		else
		{
			PL.SceneSub[0]++;
			StartCoroutine_Auto(StatusCheck());
		}
	}

	/// <summary>
	/// Each set flag of P applies its cost once per step, before the random rolls.
	/// </summary>
	public virtual IEnumerator StatusCheck()
	{
		if (P.PZN)
		{
			P.Damage(1, false, true);
		}
		if (P.DTD)
		{
			P.ChangeValue1(6, -1, false, false, true);
		}
		if (P.EXD)
		{
			P.ChangeValue1(8, -1, false, false, true);
		}
		// With chance 0.4 a positive VoiceTurn counts down, and reaching zero calls P.Voice(-1).
		if (UnityEngine.Random.value < 0.4f && PL.VoiceTurn > 0)
		{
			PL.VoiceTurn--;
			if (PL.VoiceTurn == 0)
			{
				P.Voice(-1);
				yield return null;
			}
		}
		if (UnityEngine.Random.value < 0.5f)
		{
			// Range with ints excludes the top, so emotion is 0 to 3.
			int emotion = UnityEngine.Random.Range(0, 4);
			P.EmoDamage(emotion, -1, false);
			yield return null;
		}
		// Waits for SentenceCtrl to finish any message from the steps above before offering
		// choices again.
		while (!SEN.isEnd)
		{
			yield return null;
		}
		Stand();
	}

	public virtual IEnumerator ItemEnd()
	{
		yield return new WaitForSeconds(0.8f);
		Stand();
	}

	public virtual void Stand()
	{
		Save(false);
		choiceEnd = false;
		PNset();
		StartCoroutine_Auto(PN.Choice(true));
	}

	/// <summary>
	/// sl 3 goes ahead (Depth + 1), sl 4 goes back (Depth - 1), and sl 5 handles an item; Depth
	/// changes before Way so AfterWalk draws and checks the new depth.
	/// </summary>
	public virtual IEnumerator Chosen(int sl)
	{
		if (choiceEnd || isDead)
		{
			yield break;
		}
		choiceEnd = true;
		if (sl == 4)
		{
			PL.Depth--;
			StartCoroutine_Auto(Way(false));
		}
		else if (sl == 3)
		{
			PL.Depth++;
			StartCoroutine_Auto(Way(true));
		}
		else if (sl == 5)
		{
			ItemListCtrl itemList = GameObject.FindWithTag("ItemList").GetComponent<ItemListCtrl>();
			// If the item was used, waits 0.85 s and then until the message ends; if it was
			// cancelled, waits until the cancel clears. Both paths return through ItemEnd.
			if (!itemList.itemCancel)
			{
				yield return new WaitForSeconds(0.85f);
				while (!SEN.isEnd)
				{
					yield return null;
				}
				UnityEngine.Debug.Log("step1");
			}
			else
			{
				while (itemList.itemCancel)
				{
					yield return null;
				}
			}
			StartCoroutine_Auto(ItemEnd());
		}
		else
		{
			UnityEngine.Debug.LogError("unexpected!");
		}
	}

	/// <summary>
	/// Fixed dramas at the current depth come first, in list order; the first whose condition
	/// passes wins and its instance is kept, a failed one is destroyed.
	/// </summary>
	public virtual bool CheckEvent()
	{
		int depth = PL.Depth;
		for (int i = 0; i < eventPoint.Count; i += 2)
		{
			if (depth != eventPoint[i])
			{
				continue;
			}
			bool pass = true;
			int dramaId = LY.D_Id[eventPoint[i + 1]];
			GameObject drama = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("EventDrama/D" + ly + "_" + dramaId));
			E_Condition condition = drama.GetComponent<E_Condition>();
			if (condition)
			{
				UnityEngine.Debug.Log("Drama has Condition!!");
				pass = condition.Condition(0);
			}
			if (pass)
			{
				PL2.DramaId = dramaId;
				return true;
			}
			UnityEngine.Object.Destroy(drama);
		}
		// Odds grow linearly with steps taken, e.g. RandomPX {0.1, 0.05} after 4 steps gives 0.3.
		float steps = UnityBuiltins.parseFloat(PL.SceneSub[0]);
		float randomP = LY.RandomPX[0] + steps * LY.RandomPX[1];
		float iconP = LY.IconPX[0] + steps * LY.IconPX[1];
		float encountP = LY.EncountPX[0] + steps * LY.EncountPX[1];
		int index = 0;
		// Each kind gets its own roll, so a random drama that fails its condition falls through to
		// the encounter roll.
		if (UnityEngine.Random.value < randomP && randomB.Length > 0)
		{
			UnityEngine.Debug.Log("Rnd");
			random.Clear();
			int i = 0;
			while (i < randomB.Length)
			{
				if (depth >= randomB[i] && depth <= randomH[i])
				{
					random.Add(i);
				}
				i++;
			}
			if (random.Count != 0)
			{
				UnityEngine.Debug.Log("Rnd:true");
				index = UnityEngine.Random.Range(0, random.Count);
				GameObject randomDrama = LY.R_List[random[index]];
				E_Condition condition = randomDrama.GetComponent<E_Condition>();
				bool pass = true;
				if (condition)
				{
					UnityEngine.Debug.Log("Drama has Condition!!");
					pass = condition.Condition(0);
				}
				if (pass)
				{
					PL2.DramaId = 70;
					PL2.DramaName = randomDrama.name;
					return true;
				}
			}
		}
		// The encounter uses the layer's EncounterType as DramaId and picks one enemy whose depth
		// range holds the current depth.
		if (UnityEngine.Random.value < encountP && encounterB.Length > 0)
		{
			UnityEngine.Debug.Log("Enc");
			random.Clear();
			int i = 0;
			while (i < encounterB.Length)
			{
				if (depth >= encounterB[i] && depth <= encounterH[i])
				{
					random.Add(i);
				}
				i++;
			}
			if (random.Count != 0)
			{
				UnityEngine.Debug.Log("Enc:true");
				index = UnityEngine.Random.Range(0, random.Count);
				PL2.DramaId = LY.EncounterType;
				PL2.EnemyId = LY.E_Id[random[index]];
				return true;
			}
		}
		// Spawning an icon never ends the step: the method still returns false and the counter is
		// reset only when the icon runs.
		if (UnityEngine.Random.value < iconP && iconB.Length > 0)
		{
			UnityEngine.Debug.LogWarning("Icon");
			random.Clear();
			int i = 0;
			while (i < iconB.Length)
			{
				if (depth >= iconB[i] && depth <= iconH[i])
				{
					random.Add(i);
				}
				i++;
			}
			if (random.Count != 0)
			{
				index = UnityEngine.Random.Range(0, random.Count);
				ICON = (GameObject)UnityEngine.Object.Instantiate(LY.I_List[random[index]]);
				Icon icon = ICON.GetComponent<Icon>();
				// A type 1 icon is dropped when CheckFriend(icon.val) is true.
				if (icon.type == 1)
				{
					UnityEngine.Debug.LogWarning("ICON:" + random[index]);
					if (P.CheckFriend(icon.val))
					{
						UnityEngine.Object.Destroy(ICON);
					}
					else
					{
						UnityEngine.Debug.LogWarning("Icon:true");
						icon.Run();
						PL.SceneSub[0] = 0;
					}
				}
				else
				{
					UnityEngine.Debug.LogWarning("Icon:true");
					icon.Run();
					PL.SceneSub[0] = 0;
				}
			}
		}
		return false;
	}

	public virtual void EventCondition()
	{
	}

	public virtual void Save(bool all)
	{
		// SaveScene runs on every call; SaveSceneSub only when all is true.
		JsDataManager.SaveScene(PL);
		if (all)
		{
			JsDataManager.SaveSceneSub(PL2);
		}
	}

	public virtual void ImgDraw()
	{
		Vector3 pos = Vector3.zero;
		float scale = 0f;
		Color color = Color.white;
		// Depth is scaled by 256, e.g. depth 64 gives 0.25; Lerp clamps, so depths past 256 draw
		// as 256.
		float depth = UnityBuiltins.parseFloat(PL.Depth) / 256f;
		int i = 0;
		while (i < IMG.color.Length)
		{
			pos = Vector3.Lerp(IMG.posB[i], IMG.posH[i], depth);
			scale = Mathf.Lerp(IMG.scaleB[i], IMG.scaleH[i], depth);
			color = IMG.color[i].Evaluate(depth);
			Gra.Set(IMG.img[i], color, i, pos, scale);
			i++;
		}
	}

	public virtual IEnumerator Way(bool ahe)
	{
		// Animator speed is the inverse of walkTime, e.g. 0.5 s gives speed 2.
		Ani.speed = 1f / walkTime;
		P.ChangeValue1(6, -1, false, false, false);
		if (ahe)
		{
			Ani.SetTrigger("Ahead");
			Sou.SEplay(SE[0], 1f);
		}
		else
		{
			Ani.SetTrigger("Back");
			Sou.SEplay(SE[1], 1f);
		}
		// A spawned icon belongs to the depth being left, so it is removed when the walk starts.
		if (ICON)
		{
			UnityEngine.Object.Destroy(ICON);
		}
		yield return StartCoroutine_Auto(Gra.Way(ahe, walkTime));
		// After death AfterWalk is skipped, so no check runs and Stand is not reached.
		if (isDead)
		{
			yield break;
		}
		AfterWalk();
	}

	public virtual void PNset()
	{
		string[] sl = new string[2]
		{
			string.Empty,
			string.Empty
		};
		float[] vall = new float[5];
		// Back is offered only above map[0] with the back flag set, ahead only below map[1] with
		// the ahead flag set; these go in slots 4 and 2 of the five flags.
		bool[] choiceOn = new bool[2]
		{
			PL.Depth > map[0] && back == 1,
			PL.Depth < map[1] && ahead == 1
		};
		PN.PNtextSet(sl, vall, new bool[2], 2, new bool[5]
		{
			true,
			false,
			choiceOn[1],
			false,
			choiceOn[0]
		});
		PN.isEnd = true;
	}

	public virtual void IsDead()
	{
		UnityEngine.Debug.Log("Dead!!");
		isDead = true;
	}

	public virtual void LVup(bool on)
	{
		lvup = on;
	}

	public virtual void SetSkill(int i, int sk)
	{
		PL.Skill[i] = sk;
	}

	public virtual IEnumerator Icon(int type, int val)
	{
		// Ignored once a choice is in progress or a scene load has begun.
		if (choiceEnd || loadScene)
		{
			yield break;
		}
		if (type == 0)
		{
			// Type 0 starts the drama val through a scene change; type 1 gives the friend item
			// val; the icon is destroyed after either.
			PL2.DramaId = val;
			PL2.MG = 2;
			JsDataManager.SaveSceneSub(PL2);
			yield return null;
			StartCoroutine_Auto(P.ChangeScene());
		}
		else if (type == 1)
		{
			P.GetFriendItem(val);
		}
		UnityEngine.Object.Destroy(ICON);
	}

	public virtual void Main()
	{
	}
}
