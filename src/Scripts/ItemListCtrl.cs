/*
 * Runs an inventory panel that lists the player's belongings, two skill slots, two arm slots and
 * letters, shows captions for the chosen entry, and carries out use, give or discard actions. Run
 * opens the panel and fills its texts from player state and the ItemList tables. Chosen stores the
 * selected category and slot in type and order, which UseSub and ThrowSub read later. Close hides
 * the panel and clears the item flag so Run can open it again. When Run is called with choose set,
 * present holds a target for a gift, and the result goes through PL.ChangeValue3 before the
 * EventMG advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class ItemListCtrl : MonoBehaviour
{
	/// <summary>
	/// Tables of items, skills and arms, looked up by id.
	/// </summary>
	public ItemList List;

	/// <summary>
	/// Panel objects. Run turns them on in index order and Close turns them off in reverse.
	/// </summary>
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

	/// <summary>
	/// Last selection code passed to Chosen, equal to category * 10 + slot. Run sets it to -1 so
	/// the first pick always goes through.
	/// </summary>
	public int choiNum;

	/// <summary>
	/// Category of the current selection: 0 belongings, 1 letters, 2 skills, 3 arms, or -1 for
	/// none.
	/// </summary>
	public int type;

	public int order;

	/// <summary>
	/// True while the panel is open. Run returns at once when it is set, and Close clears it.
	/// </summary>
	public bool item;

	public bool itemCancel;

	public bool chosen;

	/// <summary>
	/// -1 for normal use. Otherwise it holds the value given to Run, which becomes the first
	/// argument to ChangeValue3 when an item is given or the panel is cancelled.
	/// </summary>
	public int present;

	/// <summary>
	/// Usability flag for each skill slot, rebuilt on every Run.
	/// </summary>
	public bool[] skill;

	public bool[] arm;

	public Button[] usableB;

	public Text[] usableT;

	public bool battle;

	public GameObject itemback;

	public AudioClip SE;

	/// <summary>
	/// Caption prefixes indexed by the numeric It_Ef value. Arm captions index it with order + 3,
	/// so slot 0 uses entry 3 and slot 1 uses entry 4.
	/// </summary>
	private string[] EffectTextT;

	/// <summary>
	/// Whether each Sk_P effect value may be used outside battle. Entries that Start does not set
	/// stay false.
	/// </summary>
	public bool[] FieldSkill;

	/// <summary>
	/// Labels indexed by the first value from ConvertBy6 or by a skill's Val_int.
	/// </summary>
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

	/// <summary>
	/// Coroutine. When choose is true, the main button is relabelled and only belongings can be
	/// picked.
	/// </summary>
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
		// The arrays are new, so every flag starts false. In battle the skill flags are never set,
		// so skills always show the warning tint there.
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
		// Paired with HeartBreak(false) at the end of Close.
		PL.Heart.HeartBreak(true);
		// Only the first CapaBelongings item texts are filled.
		for (int i = 0; i < PL.P2.CapaBelongings; i++)
		{
			Items[i].text = List.Id[PL.P.Belongings[i]].Name;
		}
		battle = PL.P2.MG == 3;
		for (int i = 0; i < 2; i++)
		{
			int skillId = PL.P.Skill[i];
			if (skillId != -1)
			{
				Skills[i].text = List.GetSkillName(skillId);
				if (!battle)
				{
					// Outside battle, a skill counts as usable only if its cost is affordable and
					// FieldSkill allows its effect.
					skill[i] = CostCheck(skillId);
					skill[i] = FieldSkill[(int)List.SkillList[skillId].Effect] && skill[i];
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
			int armId = PL.P.Arm[i];
			arm[i] = armId != -1;
			if (arm[i])
			{
				Arms[i].text = List.GetArmName(armId);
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
		// In choose mode the last object is never activated here.
		int length = objs.Length;
		if (choose)
		{
			length--;
		}
		for (int i = 0; i < length; i++)
		{
			GameObject obj = objs[i];
			// For example, with CapaBelongings 4, indices 6 to 11 stay hidden. Index 12 is never
			// shown by this loop.
			bool hidden = i > PL.P2.CapaBelongings + 1 && i <= 11;
			obj.SetActive(!hidden && i != 12);
			// Up to three frame yields per object, each with a 0.3 chance, so the objects appear
			// in a staggered way.
			for (int j = 0; j < 3; j++)
			{
				if (Random.value < 0.3f)
				{
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// sl carries the category in its tens digit and the slot in its units digit. For example, 21
	/// means skill slot 1. Picking the same code again does nothing.
	/// </summary>
	public virtual void Chosen(int sl)
	{
		if (sl == choiNum)
		{
			return;
		}
		int category = sl / 10;
		order = sl % 10;
		Text t = null;
		Debug.Log(category);
		// In gift mode, anything outside category 0 is ignored.
		if (present != -1 && category != 0)
		{
			return;
		}
		if (category == 3)
		{
			if (!arm[order])
			{
				return;
			}
			t = Arms[order];
		}
		else if (category == 2)
		{
			if (PL.P.Skill[order] == -1)
			{
				return;
			}
			t = Skills[order];
		}
		else if (category == 0)
		{
			t = Items[order];
		}
		else if (category == 1)
		{
			t = Letters[order];
		}
		// Moving away from a letter hides the message input.
		if (type == 1)
		{
			BottleInput.SetActive(false);
		}
		choiNum = sl;
		type = category;
		SelectRect(t);
		for (int i = 0; i < itemCaption.Length; i++)
		{
			itemCaption[i].text = string.Empty;
		}
		string text = null;
		if (type == 0)
		{
			int itemId = PL.P.Belongings[order];
			It_Ef effectType = List.Id[itemId].EffectType;
			int effectVal = List.Id[itemId].EffectVal;
			// The caption row where DrawCaption starts the item description. It becomes 2 when a
			// second effect line is written to row 1.
			int captionLine = 1;
			text = EffectTextT[(int)effectType];
			if (effectType == It_Ef.heal || effectType == It_Ef.up_mhp)
			{
				text = text + effectVal.ToString();
			}
			else if (effectType == It_Ef.emo_heal)
			{
				// emo[0] picks the label from EmoT and emo[1] is the amount shown after it.
				int[] emo = PL.ConvertBy6(effectVal);
				text = text + (EmoT[emo[0]] + " x" + emo[1]);
				itemCaption[1].text = "HP小回復";
				captionLine = 2;
			}
			else if (effectType == It_Ef.weapon || effectType == It_Ef.shield)
			{
				text = text + List.Id[itemId].EffectVal;
			}
			else if (effectType == It_Ef.skill)
			{
				string[] skillText = SkillChosen(List.GetSkillId(itemId));
				text = text + skillText[0];
				itemCaption[1].text = skillText[1];
				captionLine = 2;
			}
			else if (effectType == It_Ef.up_para)
			{
				int[] para = PL.ConvertBy6(effectVal);
				string paraName = PL.ParaName[para[0]];
				// Parameter values 4 and 5 use fixed labels instead of ParaName.
				if (para[0] == 4)
				{
					paraName = "？ x";
				}
				if (para[0] == 5)
				{
					paraName = "全 x";
				}
				// For this effect, the parameter name and amount come before the prefix text.
				text = paraName + para[1].ToString() + text;
			}
			else if (effectType == It_Ef.up_dp)
			{
				text = text + effectVal.ToString();
			}
			itemCaption[0].text = text;
			DrawCaption(captionLine, itemId);
			ButtonOn(true);
		}
		else if (type == 1)
		{
			Debug.Log("Bottle.");
			itemCaption[0].text = "何かメッセージを";
			itemCaption[1].text = "書き残してみよう...";
			BottleInput.SetActive(true);
		}
		else if (type == 2)
		{
			int skillId = PL.P.Skill[order];
			string[] skillText = SkillChosen(skillId);
			for (int i = 0; i < 2; i++)
			{
				itemCaption[i].text = skillText[i];
			}
			DrawCaption(2, List.GetSkillItemId(skillId));
			bool usable = skill[order];
			if (battle)
			{
				usable = false;
			}
			ButtonOn(usable);
		}
		else if (type == 3)
		{
			int armId = PL.P.Arm[order];
			Arm armData = List.ArmList[armId];
			// Arm slot order + 3 picks the caption prefix, and the number shown is the arm's item
			// EffectVal.
			itemCaption[0].text = EffectTextT[order + 3] + List.Id[List.GetArmItemId(armId)].EffectVal;
			text = "追加効果: なし";
			if (armData.ExtraPara != -1)
			{
				text = PL.ParaName[armData.ExtraPara] + " +" + armData.ExtraVal;
			}
			itemCaption[1].text = text;
			DrawCaption(2, List.GetArmItemId(armId));
			ButtonOn(true);
		}
	}

	/// <summary>
	/// Returns two caption lines, the effect first and then the cost. For heal, a Val_flo of 0.25
	/// is shown as 25%.
	/// </summary>
	public virtual string[] SkillChosen(int skillId)
	{
		Skill skill = List.SkillList[skillId];
		string[] texts = new string[2];
		Sk_P effect = skill.Effect;
		if (effect == Sk_P.emo_heal)
		{
			texts[0] = EmoT[skill.Val_int] + "を" + skill.Val_flo + "回復";
		}
		else if (effect == Sk_P.heal)
		{
			texts[0] = PL.ParaName[skill.Val_int] + "の" + UnityBuiltins.parseInt(skill.Val_flo * 100) + "%HP回復";
		}
		else if (effect == Sk_P.attack)
		{
			texts[0] = PL.ParaName[skill.Val_int] + "で攻撃";
		}
		else if (effect == Sk_P.guard)
		{
			texts[0] = skill.Val_flo + "x" + skill.Val_int + "回 ダメージ減";
		}
		int costPara = skill.CostPara;
		string text = string.Empty;
		// A CostPara of 10 or more marks a percentage cost. For example, 12 means parameter 2,
		// with a percent sign added to the cost text.
		if (costPara >= 10)
		{
			text = "%";
			costPara %= 10;
		}
		texts[1] = PL.ParaName[costPara] + skill.Cost + text + "を消費";
		return texts;
	}

	/// <summary>
	/// Re-parents the highlight under the chosen text without keeping world position, so it takes
	/// its local placement inside that entry.
	/// </summary>
	public virtual void SelectRect(Text T)
	{
		RectTransform rect = T.GetComponent<RectTransform>();
		selR.SetParent(rect, false);
		selR.gameObject.SetActive(true);
	}

	/// <summary>
	/// Toggles both action buttons, and sets their labels' alpha to 1 when on or 0.15 when off.
	/// </summary>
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

	/// <summary>
	/// Writes the item's caption lines starting at row i, cut off after row 7. For example, i = 2
	/// with 7 lines gives end 9, capped to 8, so rows 2 to 7 get the first 6 lines.
	/// </summary>
	public virtual void DrawCaption(int i, int id)
	{
		string[] caption = List.Id[id].Caption;
		int end = caption.Length + i;
		if (end > 8)
		{
			end = 8;
		}
		for (int line = i; line < end; line++)
		{
			itemCaption[line].text = caption[line - i];
		}
	}

	public virtual void ItemEffect(int it)
	{
		It_Ef effectType = List.Id[it].EffectType;
		int effectVal = List.Id[it].EffectVal;
		switch (effectType)
		{
		case It_Ef.heal:
			PL.Heal(effectVal, false);
			break;
		case It_Ef.emo_heal:
			PL.ConvertPara(effectVal, true, false, false);
			PL.SystemMessage(new string[1] { "感情が少し収まった" }, 1f, 4, null);
			PL.Heal(3, false);
			break;
		case It_Ef.weapon:
		case It_Ef.shield:
		{
			// The arm id is the item id minus the friend and skill table sizes, and the slot is
			// the effect value minus 3.
			int armId = it - List.friendSize - List.skillSize;
			PL.SetArm((int)effectType - 3, armId, false);
			PL.SystemMessage(new string[1] { PL.Pname + "は" + List.GetArmName(armId) + "を装備した。" }, 1.2f, 4, null);
			break;
		}
		case It_Ef.friend:
			PL.SystemMessage(new string[1] { "なんと ぬいぐるみが動き出した！" }, 1f, 4, null);
			PL.GetFriend(effectVal);
			break;
		case It_Ef.skill:
		{
			// Opens a left-or-right choice using both current slot names from SkillPNset(true),
			// then waits on the message stack to place the new skill.
			int id = it - List.friendSize;
			CHOobj cho = SkillPNset(true);
			SENobj sen = new SENobj();
			sen.NoChoice(1, false, 0);
			PL.SEN.SkillNameSet(id);
			sen.tex = new string[1] { "左右どっちにセットしよう・・" };
			sen.sec = new float[1];
			sen.choice = true;
			PL.SEN.Stack(sen);
			StartCoroutine_Auto(PL.SEN.StackCho(cho));
			break;
		}
		case It_Ef.up_mhp:
			PL.ChangeValue1(4, effectVal, false, true, true);
			break;
		case It_Ef.up_para:
			PL.ConvertPara(effectVal, false, false, true);
			break;
		case It_Ef.none:
			PL.SystemMessage(new string[1] { "使い途が思い浮かばなくて持て余した。" }, 1.4f, 4, null);
			break;
		case It_Ef.up_dp:
			PL.ChangeValue1(7, effectVal, false, true, true);
			break;
		}
	}

	/// <summary>
	/// Shows UseText with "$P" replaced by the player name, applies the effect, then pays the cost
	/// and waits until the message stack finishes.
	/// </summary>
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
			// For example, with a parameter of 10, Val_flo 1.5, Confidence 9 and a random value of
			// 0.5, damage is 10.5 * 1.5 + 3 = 18.75, before the 0.9 to 1.15 scaling.
			float damage = (Random.value + UnityBuiltins.parseFloat(AddParameter(Val_int))) * Val_flo + UnityBuiltins.parseFloat(PL.P.Confidence) / 3;
			damage *= Random.Range(0.9f, 1.15f);
			// The message shows the truncated damage, while E_Damage gets the float value after a
			// 0.4 s delay.
			PL.SystemMessage(new string[1] { battleMG.Ename + "に " + UnityBuiltins.parseInt(damage) + " のダメージを与えた！" }, 1f, 0, null);
			yield return new WaitForSeconds(0.4f);
			battleMG.E_Damage(damage);
			break;
		case Sk_P.guard:
			PL.P.E_Reduce = (int)Val_flo;
			PL.P.E_ReduceTurn = Val_int;
			break;
		}
		int costPara = ski.CostPara;
		bool percent = costPara >= 10;
		int cost = ski.Cost;
		// A percentage cost is turned into a flat amount from the current parameter value before
		// it is subtracted.
		if (percent)
		{
			costPara %= 10;
			cost = PerCost(costPara, cost);
		}
		PL.ChangeValue1(costPara, -cost, false, true, true);
		while (!PL.SEN.isEnd)
		{
			yield return null;
		}
		Debug.Log("PayCost.");
	}

	/// <summary>
	/// With setSkill true, both options are active and show the slot's skill name or the empty
	/// label. With false, a slot is active only when it has a skill, its cost is affordable and
	/// SkillCooling is 0.
	/// </summary>
	public virtual CHOobj SkillPNset(bool setSkill)
	{
		CHOobj cho = new CHOobj();
		cho.PNactive = new bool[2] { true, true };
		cho.PNstr = new string[2];
		for (int i = 0; i < 2; i++)
		{
			int skillId = PL.P.Skill[i];
			cho.PNstr[i] = string.Empty;
			if (!setSkill)
			{
				cho.updown = new bool[2] { true, true };
				cho.PNactive[i] = false;
				if (skillId != -1)
				{
					cho.PNstr[i] = List.GetSkillName(skillId);
					bool usable = CostCheck(skillId);
					if (usable)
					{
						usable = PL.P.SkillCooling[i] == 0;
					}
					cho.PNactive[i] = usable;
				}
			}
			else
			{
				cho.PNstr[i] = "ない";
				cho.updown = new bool[2];
				if (skillId != -1)
				{
					cho.PNstr[i] = List.GetSkillName(skillId);
				}
			}
		}
		cho.PNsec = new float[2] { 0.5f, 0.5f };
		return cho;
	}

	/// <summary>
	/// The current value must be strictly greater than the cost, so equal values fail. A percentage
	/// cost below PerCostBottom fails outright. For example, 20% of 50 gives 10, which is usable if
	/// PerCostBottom is 10 or less.
	/// </summary>
	public virtual bool CostCheck(int sk)
	{
		Skill skill = List.SkillList[sk];
		int costPara = skill.CostPara;
		int current = 0;
		int cost = skill.Cost;
		bool percent = false;
		if (costPara >= 10)
		{
			percent = true;
			costPara %= 10;
		}
		Debug.Log(costPara);
		current = PL.GetParameter0(PlayerCtrl.Para[costPara]);
		if (percent)
		{
			cost = PerCost(costPara, cost);
			if (cost < skill.PerCostBottom)
			{
				return false;
			}
		}
		return current > cost;
	}

	/// <summary>
	/// The result is truncated: 20% of 37 is 7.4, which becomes 7.
	/// </summary>
	private int PerCost(int para, int per)
	{
		int current = PL.GetParameter0(PlayerCtrl.Para[para]);
		return (int)(UnityBuiltins.parseFloat(current * per) / 100f);
	}

	public virtual void Throw()
	{
		ButtonOn(false);
		StartCoroutine_Auto(ThrowSub());
	}

	/// <summary>
	/// Item id 0 gets a different message and no sound, but LoseItem still runs for it. The message
	/// appears 0.8 s after Close starts.
	/// </summary>
	public virtual IEnumerator ThrowSub()
	{
		Debug.Log("Throw");
		string msg = null;
		AudioClip se = null;
		if (type == 0)
		{
			int itemId = PL.P.Belongings[order];
			msg = "それは捨てられない。";
			if (itemId != 0)
			{
				msg = List.Id[itemId].Name + " を捨てた。";
				se = SE;
			}
			PL.LoseItem(order);
		}
		else if (type == 1)
		{
			Debug.Log("Letter");
		}
		else if (type == 2)
		{
			int skillId = PL.P.Skill[order];
			msg = List.GetSkillName(skillId) + " を忘れた。";
			PL.LoseSkill(order);
		}
		else if (type == 3)
		{
			int armId = PL.P.Arm[order];
			msg = List.GetArmName(armId) + "を捨てた。";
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

	/// <summary>
	/// Close runs at the same time. type and order are not reset by Close, so after the wait they
	/// still name the chosen entry.
	/// </summary>
	public virtual IEnumerator UseSub()
	{
		int item;
		StartCoroutine_Auto(Close());
		yield return new WaitForSeconds(0.8f);
		switch (type)
		{
		case 0:
			item = PL.P.Belongings[order];
			if (present >= 0)
			{
				PL.ChangeValue3(present, PL.P.Belongings[order]);
				PL.SystemMessage(new string[1] { List.Id[item].Name + " をあげた。" }, 1.2f, 4, null);
				yield return null;
				// Waits one frame after the gift message before the event moves on. The item is
				// then removed in both branches.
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
		// The integer range excludes 88, so the tilt is between -88 and 87 degrees.
		int angle = Random.Range(-88, 88);
		Vector3 eulerAngles = thought.GetComponent<RectTransform>().eulerAngles;
		eulerAngles.z = angle;
		thought.GetComponent<RectTransform>().eulerAngles = eulerAngles;
	}

	public virtual void Sort()
	{
		SetThought();
		PL.SortItem();
	}

	/// <summary>
	/// In gift mode, -1 is reported through ChangeValue3 so the event can go on without an item.
	/// </summary>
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
		// Cleared before hiding starts. Objects are hidden in reverse order with a 0.5 chance of a
		// frame yield after each one.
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

	/// <summary>
	/// Returns the player's current value for the parameter at index s in PlayerCtrl.Para.
	/// </summary>
	public virtual float AddParameter(int s)
	{
		return PL.GetParameter0(PlayerCtrl.Para[s]);
	}
}
