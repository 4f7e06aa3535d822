/*
 * Builds each event drama in code from its path. The root is named after the last path segment.
 * Timelines are children of the root and carry a TimelineCtrl, states are their children in
 * creation order, and choice or condition branches are inactive RectTransform children of the
 * state they belong to. The root's name picks the content, and any name not listed gets a default
 * two-line opening. Every timeline closes with an End state whose E_LoadScene carries the scene
 * manager, drama id and end flag. SelectPanel separately builds the skill shop's nine picks plus a
 * cancel.
 */
using UnityEngine;
using UnityEngine.UI;

// EventDrama/D{層}_{id}, EventDrama/R{層}_{名前}：精神界のドラマ（タイムラインの子が状態、分岐は非表示の子）
// D0_0 最初の夜、D0_1 選択と変化、D0_2 ショップ、D0_3 スキルショップ、D0_4 演出とスキップ、D1_97 遭遇、R0_Dice/R1_Dice ランダム
public static class EventDramas
{
	public static GameObject Drama(string path)
	{
		// The root is a plain GameObject: "EventDrama/D0_1" gives a root named D0_1, which the
		// switch below matches.
		GameObject stage = SceneParts.Root(path);
		string name = stage.name;
		// TL0 is made before anything else, so it is always the root's first child.
		Transform tl0 = Timeline(stage, "TL0");
		switch (name)
		{
			case "D0_1":
			{
				Sentence(tl0, "Door", "$Pは扉の前に立っていた。");
				E_Choice c = Choice(tl0, "Ask", "扉を開ける？", "開ける", "やめる");
				// The Open branch gets an effect with a confidence change of 2. Leave is gated on
				// DP with value 999 and gets an effect with no F components.
				Effect(Branch(c.transform, "Open")).AddComponent<F_ParameterChange>().Set(Pl_para.confidence, 2);
				GameObject leave = Branch(c.transform, "Leave");
				Condition(leave, Pl_para.DP, 999);
				Effect(leave);
				End(tl0, 1, 1, 1);
				break;
			}
			case "D0_2":
			{
				Transform give = Timeline(stage, "Give");
				Transform lvup = Timeline(stage, "LVup");
				Transform none = Timeline(stage, "None");
				// The shop question is empty; the two options lead to the Buy and GoGive branches.
				E_Choice c = Choice(tl0, "Shop", "", "買う", "あげる");
				c.gameObject.AddComponent<SP_SetItem>();
				c.gameObject.AddComponent<SP_BuyItem>().firstItem = true;
				GameObject buy = Branch(c.transform, "Buy");
				Condition(buy, Pl_para.DP, 0);
				F_GetItem get = Effect(buy).AddComponent<F_GetItem>();
				// useSS 3 and DPcost -1 are set on the item-granting component of the Buy branch.
				get.useSS = 3;
				get.DPcost = -1;
				Branch(c.transform, "GoGive").AddComponent<E_Jump>().TimeLine = give;
				End(tl0, 1, 2, 1);
				// Give, LVup and None are separate timelines, each ending in its own End with the
				// same arguments as TL0.
				State(give, "Choose").AddComponent<E_ChooseItem>();
				E_Present present = State(give, "Present").AddComponent<E_Present>();
				// An empty or cancelled present both route to None; a level-up routes to LVup.
				present.EmptyTL = none;
				present.CancelTL = none;
				present.LVupTL = lvup;
				End(give, 1, 2, 1);
				Sentence(lvup, "Thanks", "砂時計が輝いた！");
				End(lvup, 1, 2, 1);
				Sentence(none, "Bye", "またおいで。");
				End(none, 1, 2, 1);
				break;
			}
			case "D0_3":
				State(tl0, "SkillShop").AddComponent<E_Panel>();
				End(tl0, 1, 3, 1);
				break;
			case "D0_4":
			{
				Transform tl1 = Timeline(stage, "TL1");
				Transform skipped = Timeline(stage, "Skipped");
				// TL0's skip target is the Skipped timeline, which shows its own closing line
				// before ending.
				tl0.GetComponent<TimelineCtrl>().skipTo = skipped;
				GameObject show = Effect(State(tl0, "Show"));
				// Effect has already set wait to 0.5, so this override must come after it. Show
				// then stacks image, sound, shake and flash on one state.
				show.GetComponent<E_Effect>().wait = 1;
				F_Image img = show.AddComponent<F_Image>();
				img.img = Resources.Load<Sprite>("Event/Moon");
				img.color = Color.white;
				img.position = new Vector3(0, 60, 0);
				img.scale = 1;
				F_Sound sound = show.AddComponent<F_Sound>();
				sound.source = Resources.Load<AudioClip>("Sound/SE/Bell");
				sound.volume = 1;
				F_Shake shake = show.AddComponent<F_Shake>();
				// Only the first of the four layers shakes.
				shake.ly = new bool[] { true, false, false, false };
				shake.power = 10;
				shake.tofro = 1;
				F_Flash flash = show.AddComponent<F_Flash>();
				flash.outTime = 0.2f;
				flash.wait = 0.1f;
				flash.inTime = 0.2f;
				flash.color = Color.white;
				E_RandomText random = State(tl0, "Murmur").AddComponent<E_RandomText>();
				random.text = new string[] { "風の音がする。", "誰かの声がする。" };
				random.wait = new float[] { 1.2f };
				random.auto = true;
				// The Switch picks between Rich, gated on DP 999, and Poor, which has no
				// condition.
				E_Switch sw = State(tl0, "Switch").AddComponent<E_Switch>();
				GameObject rich = Branch(sw.transform, "Rich");
				Condition(rich, Pl_para.DP, 999);
				Sentence(rich, "…お金持ちだ。");
				Sentence(Branch(sw.transform, "Poor"), "…道は続いている。");
				State(tl0, "Jump").AddComponent<E_Jump>().TimeLine = tl1;
				// Effects sits on TL1, which is reached only through the Jump state above.
				GameObject effects = Effect(State(tl1, "Effects"));
				effects.GetComponent<E_Effect>().wait = 1;
				F_ParaPara para = effects.AddComponent<F_ParaPara>();
				para.imgs = new Sprite[] { Resources.Load<Sprite>("Event/Star0"), Resources.Load<Sprite>("Event/Star1") };
				para.colors = new Color[] { Color.white, Color.white };
				para.pos = new Vector3[] { Vector3.zero, Vector3.zero };
				para.scale = new float[] { 1, 1 };
				para.interval = 0.1f;
				F_WhiteOut white = effects.AddComponent<F_WhiteOut>();
				white.outTime = 0.2f;
				white.inTime = 0.2f;
				F_ParameterFrame frame = effects.AddComponent<F_ParameterFrame>();
				frame.parameter = new int[] { 1 };
				frame.rectColor = new int[] { 0 };
				End(tl1, 1, 4, 1);
				Sentence(skipped, "Skipped", "…気がつくと、夜が明けかけていた。");
				End(skipped, 1, 4, 1);
				break;
			}
			case "D1_97":
				// The encounter is the only drama here that ends with scene manager 3.
				Sentence(tl0, "Appear", "$Eが現れた！").gameObject.AddComponent<F_EnemyName>();
				End(tl0, 3, 97, 1);
				break;
			case "R0_Dice":
			case "R1_Dice":
			{
				// Both dice dramas share one build, and the root gets an EventTag with Lv 2.
				stage.AddComponent<EventTag>().Lv = 2;
				GameObject frame = Effect(State(tl0, "Frame"));
				frame.AddComponent<F_ParameterFrame>().parameter = new int[] { 0 };
				E_ParameterCheckByDice dice = State(tl0, "Dice").AddComponent<E_ParameterCheckByDice>();
				dice.dice = 2;
				GameObject win = Branch(dice.transform, "Win");
				E_Condition cond = Condition(win, Pl_para.confidence, 0);
				// Win keeps a confidence condition of 0 but is flagged as a random event; Lose has
				// no condition.
				cond.randomEvent = true;
				Sentence(win, "…うまくいった。");
				Sentence(Branch(dice.transform, "Lose"), "…うまくいかなかった。");
				End(tl0, 1, 70, 1);
				break;
			}
			default:
			{
				// Every name not matched above, D0_0 included, gets this two-line opening, with
				// keepWord and keepPara set on its sentence data.
				E_Sentence line = Sentence(tl0, "Line0", "……ここは夢の入り口。", "$Pは歩き出した。");
				line.sen.keepWord = new int[] { 3, 5 };
				line.sen.keepPara = 1;
				End(tl0, 1, 0, 1);
				break;
			}
		}
		return stage;
	}

	// Effect/SelectPanel：スキルショップの選択（9はやめる）
	public static GameObject SelectPanel(string path)
	{
		GameObject go = new GameObject("SelectPanel", typeof(RectTransform));
		SelectPanel panel = go.AddComponent<SelectPanel>();
		panel.texts = new Text[9];
		panel.buttons = new Button[9];
		for (int i = 0; i < 9; i++)
		{
			// Each listener needs its own copy of the index. A lambda capturing i would see the
			// loop's final value, 9, and every pick would act as the cancel.
			int n = i;
			panel.buttons[i] = SceneParts.Button("Pick" + i, go.transform, () => panel.Pick(n), true);
			// Label buttons carry their own Text, so the text array holds the same objects the
			// buttons draw.
			panel.texts[i] = panel.buttons[i].GetComponent<Text>();
		}
		// Cancel is a tenth, unlabelled button that calls Pick(9).
		SceneParts.Button("PickCancel", go.transform, () => panel.Pick(9));
		return go;
	}

	static Transform Timeline(GameObject stage, string name)
	{
		GameObject tl = new GameObject(name);
		tl.transform.SetParent(stage.transform, false);
		TimelineCtrl js = tl.AddComponent<TimelineCtrl>();
		js.volume = 1;
		// Every timeline starts with volume 1 and end set.
		js.end = true;
		return tl.transform;
	}

	static GameObject State(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	// 分岐（RectTransform、非表示）
	static GameObject Branch(Transform parent, string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		// Branches start inactive.
		go.SetActive(false);
		return go;
	}

	static E_Sentence Sentence(Transform tl, string name, params string[] tex)
	{
		return Sentence(State(tl, name), tex);
	}

	static E_Sentence Sentence(GameObject go, params string[] tex)
	{
		E_Sentence e = go.AddComponent<E_Sentence>();
		e.sen.tex = tex;
		// Each sentence gets a single 1.2-second timing with auto on.
		e.sen.sec = new float[] { 1.2f };
		e.sen.auto = true;
		// Every sentence, including those placed directly on a branch, also gets a first-name
		// F_PlayerName.
		go.AddComponent<F_PlayerName>().nameType = PlayerName.first;
		return e;
	}

	static E_Choice Choice(Transform tl, string name, string question, string yes, string no)
	{
		E_Choice c = State(tl, name).AddComponent<E_Choice>();
		c.sen.tex = new string[] { question };
		c.sen.sec = new float[] { 1 };
		c.sen.choice = true;
		c.cho.PNstr = new string[] { yes, no };
		c.cho.PNsec = new float[] { 0.3f, 0.3f };
		// Both options start with zero parameter change.
		c.paraChange = new int[] { 0, 0 };
		return c;
	}

	// 条件（値以上、サイコロは必ず通る）
	static E_Condition Condition(GameObject go, Pl_para para, int value)
	{
		E_Condition c = go.AddComponent<E_Condition>();
		c.f1_playerParameter = new Pl_para[] { para };
		// Each condition holds exactly one parameter and one value.
		c.f1_value = new int[] { value };
		c.ordinary = true;
		c.f5_randomDiceUnder = 6;
		return c;
	}

	static GameObject Effect(GameObject go)
	{
		// Effect states wait 0.5 unless the caller overrides it afterwards.
		go.AddComponent<E_Effect>().wait = 0.5f;
		return go;
	}

	static F_ParameterChange Set(this F_ParameterChange f, Pl_para para, int value)
	{
		// The arrays are replaced, not appended to, and f is returned for chaining.
		f.f1_playerParameter = new Pl_para[] { para };
		f.f1_value = new int[] { value };
		return f;
	}

	static void End(Transform tl, int sceneMG, int dramaId, int endFlg, int battleType = 0)
	{
		// End is created after all other states of its timeline, so it is their last child.
		// battleType defaults to 0.
		E_LoadScene e = State(tl, "End").AddComponent<E_LoadScene>();
		e.sceneMG = sceneMG;
		e.dramaId = dramaId;
		e.EndFlg = endFlg;
		e.BattleType = battleType;
	}
}
