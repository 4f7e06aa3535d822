using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class ItemListCtrl : MonoBehaviour
{
	public ItemList List;

	public GameObject[] objs;

	public Text[] itemCaption;

	public PlayerCtrl PL;

	public RectTransform selR;

	public Text thought;

	public Text[] EmoDmg;

	public Text[] EmoCap;

	public Text[] Items;

	public Text[] Skills;

	public Text[] Arms;

	public Text[] Letters;

	public GameObject BottleInput;

	public int choiNum;

	public int type;

	public int order;

	public bool item;

	public bool itemCancel;

	public bool chosen;

	public int present;

	public bool[] skill;

	public bool[] arm;

	public Button[] usableB;

	public Text[] usableT;

	public bool battle;

	public GameObject itemback;

	public AudioClip SE;

	private string[] EffectTextT;

	public bool[] FieldSkill;

	public string[] EmoT;

	public ItemListCtrl()
	{
		EmoT = new string[6]
		{
			"怒",
			"悲",
			"虚",
			"恐",
			"？",
			"全"
		};
	}

	public virtual void Start()
	{
		EffectTextT = new string[11];
		EffectTextT[0] = "HP回復: ";
		EffectTextT[1] = "感情回復: ";
		EffectTextT[3] = "矛: ";
		EffectTextT[4] = "盾: ";
		EffectTextT[5] = "ぬいぐるみの記憶";
		EffectTextT[6] = "心得:";
		EffectTextT[7] = "MHPアップ";
		EffectTextT[8] = "アップ";
		EffectTextT[9] = string.Empty;
		EffectTextT[10] = "夢Pアップ:";
		FieldSkill = new bool[7];
		FieldSkill[0] = true;
		FieldSkill[1] = true;
		FieldSkill[3] = false;
		FieldSkill[4] = false;
	}

	public virtual IEnumerator Run(bool choose, int returnSceneSub)
	{
		Debug.Log("Item:I");
		if (item)
		{
			yield break;
		}
		item = true;
		itemCancel = false;
		choiNum = -1;
		type = -1;
		order = -1;
		skill = new bool[2];
		arm = new bool[2];
		ButtonOn(false);
		if (choose)
		{
			present = returnSceneSub;
			usableT[0].text = "あげる";
			itemback.SetActive(true);
		}
		else
		{
			present = -1;
			usableT[0].text = "つかう";
		}
		selR.gameObject.SetActive(false);
		PL.Heart.HeartBreak(true);
		for (int i = 0; i < PL.P2.CapaBelongings; i++)
		{
			Items[i].text = List.Id[PL.P.Belongings[i]].Name;
		}
		battle = PL.P2.MG == 3;
		for (int i = 0; i < 2; i++)
		{
			int num = PL.P.Skill[i];
			if (num != -1)
			{
				Skills[i].text = List.GetSkillName(num);
				if (!battle)
				{
					skill[i] = CostCheck(num);
					skill[i] = FieldSkill[(int)List.SkillList[num].Effect] && skill[i];
				}
				if (!skill[i])
				{
					Skills[i].color = new Color(0.9f, 0.7f, 0.7f, 1f);
				}
				else
				{
					Skills[i].color = Color.white;
				}
			}
			else
			{
				Skills[i].text = "ない";
				Skills[i].color = new Color(0.7f, 0.7f, 0.7f, 1f);
			}
		}
		for (int i = 0; i < 2; i++)
		{
			int num3 = PL.P.Arm[i];
			arm[i] = num3 != -1;
			if (arm[i])
			{
				Arms[i].text = List.GetArmName(num3);
				Arms[i].color = Color.white;
			}
			else
			{
				Arms[i].text = "ない";
				Arms[i].color = new Color(0.7f, 0.7f, 0.7f, 1f);
			}
		}
		for (int i = 0; i < itemCaption.Length; i++)
		{
			itemCaption[i].text = string.Empty;
		}
		SetThought();
		for (int i = 0; i < EmoDmg.Length; i++)
		{
			EmoDmg[i].text = PL.P.EmotionDmg[i].ToString();
			EmoCap[i].text = PL.P.CapaEmotion[i].ToString();
		}
		yield return new WaitForSeconds(0.1f);
		int length = objs.Length;
		if (choose)
		{
			length--;
		}
		for (int i = 0; i < length; i++)
		{
			GameObject val = objs[i];
			bool hidden = i > PL.P2.CapaBelongings + 1 && i <= 11;
			val.SetActive(!hidden && i != 12);
			for (int num4 = 0; num4 < 3; num4++)
			{
				if (Random.value < 0.3f)
				{
					yield return null;
				}
			}
		}
	}

	public virtual void Chosen(int sl)
	{
		if (sl == choiNum)
		{
			return;
		}
		int num = sl / 10;
		order = sl % 10;
		Text t = null;
		Debug.Log(num);
		if (present != -1 && num != 0)
		{
			return;
		}
		int num2 = num;
		if (num2 == 3)
		{
			if (!arm[order])
			{
				return;
			}
			t = Arms[order];
		}
		else if (num2 == 2)
		{
			if (PL.P.Skill[order] == -1)
			{
				return;
			}
			t = Skills[order];
		}
		else if (num2 == 0)
		{
			t = Items[order];
		}
		else if (num2 == 1)
		{
			t = Letters[order];
		}
		if (type == 1)
		{
			BottleInput.SetActive(false);
		}
		choiNum = sl;
		type = num;
		SelectRect(t);
		for (int num3 = 0; num3 < itemCaption.Length; num3++)
		{
			itemCaption[num3].text = string.Empty;
		}
		string text = null;
		int num4 = type;
		if (num4 == 0)
		{
			int num6 = PL.P.Belongings[order];
			int num7 = (int)List.Id[num6].EffectType;
			int val = List.Id[num6].EffectVal;
			int num5 = 1;
			text = EffectTextT[num7];
			int num8 = num7;
			if (num8 == 0 || num8 == 7)
			{
				text = text + val.ToString();
			}
			else if (num8 == 1)
			{
				int[] array = PL.ConvertBy6(val);
				text = text + (EmoT[array[0]] + " x" + array[1]);
				itemCaption[1].text = "HP小回復";
				num5 = 2;
			}
			else if (num8 == 3 || num8 == 4)
			{
				text = text + List.Id[num6].EffectVal;
			}
			else if (num8 == 6)
			{
				string[] array2 = SkillChosen(List.GetSkillId(num6));
				text = text + array2[0];
				itemCaption[1].text = array2[1];
				num5 = 2;
			}
			else if (num8 == 8)
			{
				int[] array3 = PL.ConvertBy6(val);
				string text2 = PL.ParaName[array3[0]];
				if (array3[0] == 4)
				{
					text2 = "？ x";
				}
				if (array3[0] == 5)
				{
					text2 = "全 x";
				}
				text = text2 + array3[1].ToString() + text;
			}
			else if (num8 == 10)
			{
				text = text + val.ToString();
			}
			itemCaption[0].text = text;
			DrawCaption(num5, num6);
			ButtonOn(true);
		}
		else if (num4 == 1)
		{
			Debug.Log("Bottle.");
			itemCaption[0].text = "何かメッセージを";
			itemCaption[1].text = "書き残してみよう...";
			BottleInput.SetActive(true);
		}
		else if (num4 == 2)
		{
			int num9 = PL.P.Skill[order];
			string[] array4 = SkillChosen(num9);
			for (int num10 = 0; num10 < 2; num10++)
			{
				itemCaption[num10].text = array4[num10];
			}
			DrawCaption(2, List.GetSkillItemId(num9));
			bool flag = skill[order];
			if (battle)
			{
				flag = false;
			}
			ButtonOn(flag);
		}
		else if (num4 == 3)
		{
			int num11 = PL.P.Arm[order];
			Arm val2 = List.ArmList[num11];
			itemCaption[0].text = EffectTextT[order + 3] + List.Id[List.GetArmItemId(num11)].EffectVal;
			text = "追加効果: なし";
			if (val2.ExtraPara != -1)
			{
				text = PL.ParaName[val2.ExtraPara] + " +" + val2.ExtraVal;
			}
			itemCaption[1].text = text;
			DrawCaption(2, List.GetArmItemId(num11));
			ButtonOn(true);
		}
	}

	public virtual string[] SkillChosen(int skillId)
	{
		Skill val = List.SkillList[skillId];
		string[] array = new string[2];
		Sk_P effect = val.Effect;
		if (effect == Sk_P.emo_heal)
		{
			array[0] = EmoT[val.Val_int] + "を" + val.Val_flo + "回復";
		}
		else if (effect == Sk_P.heal)
		{
			array[0] = PL.ParaName[val.Val_int] + "の" + UnityBuiltins.parseInt(val.Val_flo * 100) + "%HP回復";
		}
		else if (effect == Sk_P.attack)
		{
			array[0] = PL.ParaName[val.Val_int] + "で攻撃";
		}
		else if (effect == Sk_P.guard)
		{
			array[0] = val.Val_flo + "x" + val.Val_int + "回 ダメージ減";
		}
		int num = val.CostPara;
		string text = string.Empty;
		if (num >= 10)
		{
			text = "%";
			num %= 10;
		}
		array[1] = PL.ParaName[num] + val.Cost + text + "を消費";
		return array;
	}

	public virtual void SelectRect(Text T)
	{
		RectTransform component = T.GetComponent<RectTransform>();
		selR.SetParent(component, false);
		selR.gameObject.SetActive(true);
	}

	public virtual void ButtonOn(bool on)
	{
		for (int i = 0; i < 2; i++)
		{
			usableB[i].interactable = on;
			if (on)
			{
				Color color = usableT[i].color;
				color.a = 1f;
				usableT[i].color = color;
			}
			else
			{
				Color color = usableT[i].color;
				color.a = 0.15f;
				usableT[i].color = color;
			}
		}
	}

	public virtual void DrawCaption(int i, int id)
	{
		string[] array = List.Id[id].Caption;
		int num = array.Length + i;
		if (num > 8)
		{
			num = 8;
		}
		for (int num2 = i; num2 < num; num2++)
		{
			itemCaption[num2].text = array[num2 - i];
		}
	}

	public virtual void ItemEffect(int it)
	{
		int num = (int)List.Id[it].EffectType;
		int num2 = List.Id[it].EffectVal;
		switch (num)
		{
		case 0:
			PL.Heal(num2, false);
			break;
		case 1:
			PL.ConvertPara(num2, true, false, false);
			PL.SystemMessage(new string[1] { "感情が少し収まった" }, 1f, 4, null);
			PL.Heal(3, false);
			break;
		case 3:
		case 4:
		{
			int num3 = it - List.friendSize - List.skillSize;
			PL.SetArm(num - 3, num3, false);
			PL.SystemMessage(new string[1] { PL.Pname + "は" + List.GetArmName(num3) + "を装備した。" }, 1.2f, 4, null);
			break;
		}
		case 5:
			PL.SystemMessage(new string[1] { "なんと ぬいぐるみが動き出した！" }, 1f, 4, null);
			PL.GetFriend(num2);
			break;
		case 6:
		{
			int id = it - List.friendSize;
			CHOobj val = SkillPNset(true);
			SENobj val2 = new SENobj();
			val2.NoChoice(1, false, 0);
			PL.SEN.SkillNameSet(id);
			val2.tex = new string[1] { "左右どっちにセットしよう・・" };
			val2.sec = new float[1];
			val2.choice = true;
			PL.SEN.Stack(val2);
			StartCoroutine_Auto(PL.SEN.StackCho(val));
			break;
		}
		case 7:
			PL.ChangeValue1(4, num2, false, true, true);
			break;
		case 8:
			PL.ConvertPara(num2, false, false, true);
			break;
		case 9:
			PL.SystemMessage(new string[1] { "使い途が思い浮かばなくて持て余した。" }, 1.4f, 4, null);
			break;
		case 10:
			PL.ChangeValue1(7, num2, false, true, true);
			break;
		}
	}

	public virtual IEnumerator SkillEffect(Skill ski)
	{
		Debug.Log("SkillEffect");
		string text = ski.UseText;
		text = text.Replace("$P", PL.Pname);
		PL.SystemMessage(new string[1] { text }, 1.2f, 4, ski.SE);
		int Val_int = ski.Val_int;
		float Val_flo = ski.Val_flo;
		switch (ski.Effect)
		{
		case Sk_P.heal:
			PL.Heal((int)(AddParameter(Val_int) * Val_flo), false);
			break;
		case Sk_P.emo_heal:
			PL.ConvertPara(Val_int, true, false, false);
			PL.SystemMessage(new string[1] { "感情が少し収まった" }, 1f, 4, null);
			PL.Heal((int)Val_flo, false);
			break;
		case Sk_P.attack:
			BattleMG battleMG = GameObject.FindWithTag("MG").GetComponent<BattleMG>();
			float num = (Random.value + UnityBuiltins.parseFloat(AddParameter(Val_int))) * Val_flo + UnityBuiltins.parseFloat(PL.P.Confidence) / 3;
			num *= Random.Range(0.9f, 1.15f);
			PL.SystemMessage(new string[1] { battleMG.Ename + "に " + UnityBuiltins.parseInt(num) + " のダメージを与えた！" }, 1f, 0, null);
			yield return new WaitForSeconds(0.4f);
			battleMG.E_Damage(num);
			break;
		case Sk_P.guard:
			PL.P.E_Reduce = (int)Val_flo;
			PL.P.E_ReduceTurn = Val_int;
			break;
		}
		int num2 = ski.CostPara;
		bool flag = num2 >= 10;
		int num3 = ski.Cost;
		if (flag)
		{
			num2 %= 10;
			num3 = PerCost(num2, num3);
		}
		PL.ChangeValue1(num2, -num3, false, true, true);
		while (!PL.SEN.isEnd)
		{
			yield return null;
		}
		Debug.Log("PayCost.");
	}

	public virtual CHOobj SkillPNset(bool setSkill)
	{
		CHOobj val = new CHOobj();
		val.PNactive = new bool[2] { true, true };
		val.PNstr = new string[2];
		for (int i = 0; i < 2; i++)
		{
			int num = PL.P.Skill[i];
			val.PNstr[i] = string.Empty;
			if (!setSkill)
			{
				val.updown = new bool[2] { true, true };
				val.PNactive[i] = false;
				if (num != -1)
				{
					val.PNstr[i] = List.GetSkillName(num);
					bool flag = CostCheck(num);
					if (flag)
					{
						flag = PL.P.SkillCooling[i] == 0;
					}
					val.PNactive[i] = flag;
				}
			}
			else
			{
				val.PNstr[i] = "ない";
				val.updown = new bool[2];
				if (num != -1)
				{
					val.PNstr[i] = List.GetSkillName(num);
				}
			}
		}
		val.PNsec = new float[2] { 0.5f, 0.5f };
		return val;
	}

	public virtual bool CostCheck(int sk)
	{
		Skill val = List.SkillList[sk];
		int num = val.CostPara;
		int num2 = 0;
		int num3 = val.Cost;
		bool flag = false;
		if (num >= 10)
		{
			flag = true;
			num %= 10;
		}
		Debug.Log(num);
		num2 = PL.GetParameter0(PlayerCtrl.Para[num]);
		if (flag)
		{
			num3 = PerCost(num, num3);
			if (num3 < val.PerCostBottom)
			{
				return false;
			}
		}
		else
		{
			num2 = PL.GetParameter0(PlayerCtrl.Para[num]);
		}
		return num2 > num3;
	}

	private int PerCost(int para, int per)
	{
		int num = PL.GetParameter0(PlayerCtrl.Para[para]);
		return (int)(UnityBuiltins.parseFloat(num * per) / 100f);
	}

	public virtual void Throw()
	{
		ButtonOn(false);
		StartCoroutine_Auto(ThrowSub());
	}

	public virtual IEnumerator ThrowSub()
	{
		Debug.Log("Throw");
		string msg = null;
		AudioClip se = null;
		int num = type;
		if (num == 0)
		{
			int num2 = PL.P.Belongings[order];
			msg = "それは捨てられない。";
			if (num2 != 0)
			{
				msg = List.Id[num2].Name + " を捨てた。";
				se = SE;
			}
			PL.LoseItem(order);
		}
		else if (num == 1)
		{
			Debug.Log("Letter");
		}
		else if (num == 2)
		{
			int num3 = PL.P.Skill[order];
			msg = List.GetSkillName(num3) + " を忘れた。";
			PL.LoseSkill(order);
		}
		else if (num == 3)
		{
			int num4 = PL.P.Arm[order];
			msg = List.GetArmName(num4) + "を捨てた。";
			se = SE;
			PL.SetArm(order, -1, false);
		}
		StartCoroutine_Auto(Close());
		yield return new WaitForSeconds(0.8f);
		PL.SystemMessage(new string[1] { msg }, 0.8f, 4, se);
	}

	public virtual void Use()
	{
		ButtonOn(false);
		StartCoroutine_Auto(UseSub());
	}

	public virtual IEnumerator UseSub()
	{
		int item;
		StartCoroutine_Auto(Close());
		yield return new WaitForSeconds(0.8f);
		int num = type;
		switch (num)
		{
		case 0:
			item = PL.P.Belongings[order];
			if (present >= 0)
			{
				PL.ChangeValue3(present, PL.P.Belongings[order]);
				PL.SystemMessage(new string[1] { List.Id[item].Name + " をあげた。" }, 1.2f, 4, null);
				yield return null;
				StartCoroutine_Auto(GameObject.FindWithTag("MG").GetComponent<EventMG>().Next());
			}
			else
			{
				ItemEffect(item);
			}
			PL.LoseItem(order);
			break;
		case 1:
			break;
		case 2:
			item = PL.P.Skill[order];
			StartCoroutine_Auto(SkillEffect(List.SkillList[item]));
			break;
		case 3:
		{
			item = PL.P.Arm[order];
			string armName = List.GetArmName(item);
			PL.SystemMessage(new string[1] { PL.Pname + "は" + armName + "をしげしげと眺めた。" }, 0.8f, 4, null);
			break;
		}
		}
	}

	public virtual void SetThought()
	{
		thought.text = RandomOne.Str(List.SortText);
		int num = Random.Range(-88, 88);
		Vector3 eulerAngles = thought.GetComponent<RectTransform>().eulerAngles;
		eulerAngles.z = num;
		thought.GetComponent<RectTransform>().eulerAngles = eulerAngles;
	}

	public virtual void Sort()
	{
		SetThought();
		PL.SortItem();
	}

	public virtual void Cancel()
	{
		Debug.Log("Cancel");
		itemCancel = true;
		if (present >= 0)
		{
			PL.ChangeValue3(present, -1);
			StartCoroutine_Auto(GameObject.FindWithTag("MG").GetComponent<EventMG>().Next());
		}
		StartCoroutine_Auto(Close());
	}

	public virtual IEnumerator Close()
	{
		Debug.Log("Close");
		item = false;
		for (int i = objs.Length - 1; i >= 0; i--)
		{
			objs[i].SetActive(false);
			if (Random.value < 0.5f)
			{
				yield return null;
			}
		}
		PL.Heart.HeartBreak(false);
		BottleInput.SetActive(false);
		itemback.SetActive(false);
		itemCancel = false;
	}

	public virtual float AddParameter(int s)
	{
		return PL.GetParameter0(PlayerCtrl.Para[s]);
	}
}
