/*
 * Builds the reality-world drama stages. Each timeline is a child of the stage and holds a choice.
 * The choice's answer branches are inactive children carrying what that answer does. RD0 gets two
 * timelines, and the first timeline's second answer jumps to the second one; every other path gets
 * a single timeline.
 */
using UnityEngine;

// R_EventDrama/RD{n}：現実界のドラマ（タイムラインの子が状態、選択肢の答えの枝は非表示の子）
public static class R_EventDrama
{
	public static GameObject RD(string path)
	{
		GameObject stage = SceneParts.Root(path);
		// Only paths ending exactly in RD0 take this branch. RD1, and RD10 too, since it ends in
		// "D10", get the one-timeline stage.
		if (path.EndsWith("RD0"))
		{
			Transform tl0 = Timeline(stage, "TL0");
			Transform tl1 = Timeline(stage, "TL1");
			// nextTL links TL0 to TL1 after both exist; TL1 must be built first to be linked.
			tl0.GetComponent<R_TimelineCtrl>().nextTL = tl1;
			R_Choice c = Choice(tl0, "Wake", new string[] { "…また、同じ夢を見た。", "", "もう少し眠っていようか？" }, new string[] { "眠る", "起きる" });
			// The branch index matches the answer index. Both answers of the second choice, and of
			// the single-timeline stage, load the same sceneMG value.
			Branch(c, 0).AddComponent<E_LoadScene>().sceneMG = 4;
			Branch(c, 1).AddComponent<E_Jump>().TimeLine = tl1;
			c = Choice(tl1, "Bed", new string[] { "", "起きたはずなのに、", "まぶたが重い。" }, new string[] { "目を閉じる", "あらがう" });
			Branch(c, 0).AddComponent<E_LoadScene>().sceneMG = 4;
			Branch(c, 1).AddComponent<E_LoadScene>().sceneMG = 4;
		}
		else
		{
			Transform tl0 = Timeline(stage, "TL0");
			R_Choice c = Choice(tl0, "Night", new string[] { "", "今日はもう、", "何もしたくない。" }, new string[] { "寝る", "ぼーっとする" });
			Branch(c, 0).AddComponent<E_LoadScene>().sceneMG = 1;
			Branch(c, 1).AddComponent<E_LoadScene>().sceneMG = 1;
		}
		return stage;
	}

	static Transform Timeline(GameObject stage, string name)
	{
		GameObject tl = new GameObject(name);
		tl.transform.SetParent(stage.transform, false);
		R_TimelineCtrl js = tl.AddComponent<R_TimelineCtrl>();
		js.backclr = Color.black;
		js.mainclr = Color.white;
		js.mainscale = 1;
		js.volume = 1;
		return tl.transform;
	}

	static R_Choice Choice(Transform tl, string name, string[] question, string[] answer)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(tl, false);
		R_Choice c = go.AddComponent<R_Choice>();
		c.question = question;
		c.answer = answer;
		return c;
	}

	static GameObject Branch(R_Choice c, int i)
	{
		GameObject go = new GameObject("Answer" + i, typeof(RectTransform));
		go.transform.SetParent(c.transform, false);
		// Branches start inactive, so their components stay dormant until other code activates the
		// chosen one.
		go.SetActive(false);
		return go;
	}
}
