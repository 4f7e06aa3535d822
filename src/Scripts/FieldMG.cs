using Boo.Lang.Runtime;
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
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)IMG).gameObject, 0.3f);
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)Ani).gameObject, 0.3f);
		if ((bool)Scope)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((Component)Scope).gameObject);
		}
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject, 1.2f);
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
		GameObject obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FieldBackGround/FieldIMG" + LY.BackGroundId)) as GameObject;
		IMG = obj.GetComponent<FieldImg>();
		Gra.BaseColor(IMG.baseColor);
		if (!(bool)Ani)
		{
			obj = GameObject.Find("WayAnime");
			if (!(bool)obj)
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
		ahead = map[2] % 2;
		back = map[2] / 2;
		int[] dramaEnd = PL2.GetDramaEnd(ly);
		for (int i = 0; i < LY.D_Happen.Length; i++)
		{
			if (dramaEnd[LY.D_Id[i]] < 2)
			{
				eventPoint.Add(LY.D_Happen[i]);
				eventPoint.Add(i);
			}
		}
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
			int emotion = UnityEngine.Random.Range(0, 4);
			P.EmoDamage(emotion, -1, false);
			yield return null;
		}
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

	public virtual bool CheckEvent()
	{
		int num = PL.Depth;
		for (int num2 = 0; num2 < eventPoint.Count; num2 += 2)
		{
			if (num != eventPoint[num2])
			{
				continue;
			}
			bool flag = true;
			int num3 = LY.D_Id[eventPoint[num2 + 1]];
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("EventDrama/D", ly), "_"), num3)));
			E_Condition component = gameObject.GetComponent<E_Condition>();
			if ((bool)component)
			{
				UnityEngine.Debug.Log("Drama has Condition!!");
				flag = component.Condition(0);
			}
			if (flag)
			{
				PL2.DramaId = LY.D_Id[eventPoint[num2 + 1]];
				return true;
			}
			UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
		}
		float num4 = UnityBuiltins.parseFloat(PL.SceneSub[0]);
		float num5 = LY.RandomPX[0] + num4 * LY.RandomPX[1];
		float num6 = LY.IconPX[0] + num4 * LY.IconPX[1];
		float num7 = LY.EncountPX[0] + num4 * LY.EncountPX[1];
		int index = 0;
		if (UnityEngine.Random.value < num5 && randomB.Length > 0)
		{
			UnityEngine.Debug.Log("Rnd");
			random.Clear();
			int num8 = 0;
			while (num8 < randomB.Length)
			{
				if (num >= randomB[num8] && num <= randomH[num8])
				{
					random.Add(num8);
				}
				num8++;
			}
			if (random.Count != 0)
			{
				UnityEngine.Debug.Log("Rnd:true");
				index = UnityEngine.Random.Range(0, random.Count);
				GameObject gameObject2 = LY.R_List[random[index]];
				E_Condition component2 = gameObject2.GetComponent<E_Condition>();
				bool flag2 = true;
				if ((bool)component2)
				{
					UnityEngine.Debug.Log("Drama has Condition!!");
					flag2 = component2.Condition(0);
				}
				if (flag2)
				{
					PL2.DramaId = 70;
					PL2.DramaName = gameObject2.name;
					return true;
				}
			}
		}
		if (UnityEngine.Random.value < num7 && encounterB.Length > 0)
		{
			UnityEngine.Debug.Log("Enc");
			random.Clear();
			int num9 = 0;
			while (num9 < encounterB.Length)
			{
				if (num >= encounterB[num9] && num <= encounterH[num9])
				{
					random.Add(num9);
				}
				num9++;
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
		if (UnityEngine.Random.value < num6 && iconB.Length > 0)
		{
			UnityEngine.Debug.LogWarning("Icon");
			random.Clear();
			int num10 = 0;
			while (num10 < iconB.Length)
			{
				if (num >= iconB[num10] && num <= iconH[num10])
				{
					random.Add(num10);
				}
				num10++;
			}
			if (random.Count != 0)
			{
				index = UnityEngine.Random.Range(0, random.Count);
				ICON = (GameObject)UnityEngine.Object.Instantiate(LY.I_List[random[index]]);
				Icon component3 = ICON.GetComponent<Icon>();
				if (component3.type == 1)
				{
					UnityEngine.Debug.LogWarning(RuntimeServices.op_Addition("ICON:", random[index]));
					if (P.CheckFriend(component3.val))
					{
						UnityEngine.Object.Destroy((UnityEngine.Object)ICON);
					}
					else
					{
						UnityEngine.Debug.LogWarning("Icon:true");
						component3.Run();
						PL.SceneSub[0] = 0;
					}
				}
				else
				{
					UnityEngine.Debug.LogWarning("Icon:true");
					component3.Run();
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
		JsDataManager.SaveScene(PL);
		if (all)
		{
			JsDataManager.SaveSceneSub(PL2);
		}
	}

	public virtual void ImgDraw()
	{
		Vector3 zero = Vector3.zero;
		float num = 0f;
		Color white = Color.white;
		float num2 = UnityBuiltins.parseFloat(PL.Depth) / 256f;
		int num3 = 0;
		while (num3 < IMG.color.Length)
		{
			zero = Vector3.Lerp(IMG.posB[num3], IMG.posH[num3], num2);
			num = Mathf.Lerp(IMG.scaleB[num3], IMG.scaleH[num3], num2);
			white = IMG.color[num3].Evaluate(num2);
			Gra.Set(IMG.img[num3], white, num3, zero, num);
			num3++;
		}
	}

	public virtual IEnumerator Way(bool ahe)
	{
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
		if ((bool)ICON)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)ICON);
		}
		yield return StartCoroutine_Auto(Gra.Way(ahe, walkTime));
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
		if (choiceEnd || loadScene)
		{
			yield break;
		}
		if (type == 0)
		{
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
		UnityEngine.Object.Destroy((UnityEngine.Object)ICON);
	}

	public virtual void Main()
	{
	}
}
