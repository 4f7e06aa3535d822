using UnityEngine;

// EventDrama/D{層}_{id}：精神界のドラマ（タイムラインの子が状態）
public static class EventDramas
{
	public static GameObject Drama(string path)
	{
		GameObject stage = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Transform tl0 = Timeline(stage, "TL0");
		tl0.GetComponent<TimelineCtrl>().end = true;
		E_Sentence line = Sentence(tl0, "Line0", new string[] { "……ここは夢の入り口。", "$Pは歩き出した。" });
		line.sen.keepWord = new int[] { 3, 5 };
		line.sen.keepPara = 1;
		End(tl0, "End", 1, 0, 1);
		return stage;
	}

	static Transform Timeline(GameObject stage, string name)
	{
		GameObject tl = new GameObject(name);
		tl.transform.SetParent(stage.transform, false);
		tl.AddComponent<TimelineCtrl>().volume = 1;
		return tl.transform;
	}

	static GameObject State(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static E_Sentence Sentence(Transform tl, string name, string[] tex)
	{
		GameObject go = State(tl, name);
		E_Sentence e = go.AddComponent<E_Sentence>();
		e.sen.tex = tex;
		e.sen.sec = new float[] { 1.2f };
		e.sen.auto = true;
		go.AddComponent<F_PlayerName>();
		return e;
	}

	static E_LoadScene End(Transform tl, string name, int sceneMG, int dramaId, int endFlg)
	{
		E_LoadScene e = State(tl, name).AddComponent<E_LoadScene>();
		e.sceneMG = sceneMG;
		e.dramaId = dramaId;
		e.EndFlg = endFlg;
		return e;
	}
}
