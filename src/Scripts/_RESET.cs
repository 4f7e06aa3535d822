/*
 * Debug screen that holds four player slots, each with three record kinds, together with the
 * global records, and edits them in memory. Glo wipes PlayerPrefs and the global data and then
 * reloads. Pla swaps in fresh players, which Save then writes out. PostBBS prints percentage
 * tables from three typed rates.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class _RESET : MonoBehaviour
{
	public virtual void Start()
	{
		int i = 0;
		// P, P2 and PR must each have at least four elements.
		for (; i < 4; i++)
		{
			P[i] = JsDataManager.LoadPlayer(i);
			P2[i] = JsDataManager.LoadPlayerSub(i);
			PR[i] = JsDataManager.LoadPlayerR(i);
		}
		G = JsDataManager.LoadGlobalInfo();
		G2 = JsDataManager.LoadGlobalR();
		var a = "a";
		var c = a + string.Empty;
		UnityEngine.Debug.Log(c);
	}

	public virtual void Glo()
	{
		// Draw runs afterwards so the fields hold the freshly reset data.
		PlayerPrefs.DeleteAll();
		JsDataManager.ResetGlobal(15);
		UnityEngine.Debug.Log("Global Reset!!");
		Draw();
	}

	public virtual void Pla()
	{
		// The new records exist only in memory until Save writes them.
		for (int i = 0; i < 4; i++)
		{
			P[i] = JsDataManager.NewPlayer(i);
			P2[i] = JsDataManager.NewPlayerSub(i);
			PR[i] = JsDataManager.NewPlayerR(i);
			UnityEngine.Debug.Log("Player" + i + " Reset!!");
		}
	}

	public virtual void Draw()
	{
		G = JsDataManager.LoadGlobalInfo();
		// This loop is bounded by P.Length rather than 4, so P2 and PR must be at least as long as
		// P.
		for (int i = 0; i < P.Length; i++)
		{
			P[i] = JsDataManager.LoadPlayer(i);
			P2[i] = JsDataManager.LoadPlayerSub(i);
			PR[i] = JsDataManager.LoadPlayerR(i);
		}
	}

	public virtual void Save()
	{
		UnityEngine.Debug.Log("Saved");
		JsDataManager.SetGlobalInfo(G);
		for (int i = 0; i < 4; i++)
		{
			JsDataManager.SaveScene(P[i]);
			JsDataManager.SaveSceneSub(P2[i]);
			JsDataManager.SaveSceneR(PR[i]);
		}
	}

	public virtual void PostBBS()
	{
		float[] rate = new float[3];
		string[] label = new string[]
		{
			"Rnd",
			"Enc",
			"Ico"
		};
		for (int i = 0; i < 3; i++)
		{
			rate[i] = UnityBuiltins.parseFloat(input[i].text);
			calc[i].text = label[i];
		}
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				string text = " ";
				int percent = i;
				// Examples: rate 0.5 at j=4 gives 0.5*16-4 = 4; rate 1 at j=0 gives (0-2)²+5 = 9;
				// rate 3 at j=5 gives 8. The casts truncate toward zero.
				switch (i)
				{
					case 0:
						percent = (int)(rate[i] * j * j - j);
						break;
					case 1:
						percent = (int)(rate[i] * Mathf.Pow(j - 2, 2f) + 5f);
						break;
					case 2:
						percent = (int)(rate[i] + j);
						break;
				}
				// Values below 10, including negatives, get two spaces instead of one so short
				// numbers line up.
				if (percent < 10)
				{
					text = "  ";
				}
				calc[i].text = calc[i].text + text + percent + "%";
			}
		}
	}

	public virtual void Title()
	{
		SceneManager.LoadScene("PreTitle");
	}

	public virtual void CheckArm()
	{
	}

	public virtual void CheckSkill()
	{
	}

	public virtual void CheckFriend()
	{
	}

	public virtual void Main()
	{
	}

	public JsGlobalInfo G;
	public JsGlobalR G2;

	public JsPlayer[] P;

	public JsPlayerSub[] P2;

	public JsPlayerR[] PR;

	public Text[] input;

	public Text[] calc;

	public Text armInput;

	public Text skillInput;

	public Text FriendInput;
}
