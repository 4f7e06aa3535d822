/*
 * Runs a mini-game where three sheets of random three-word lines are drawn, one is picked, some of
 * its words are rerolled, and the result is saved as the player's motto. Start pulls shared player
 * data from the object tagged "MG". Write advances the phase from none to written, fix and made,
 * with Chosen and LineChosen handling input between steps. Writing fills the `Ids` slots from kept
 * words, and Upload or Back hands control back through SubCancel before destroying this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class R_SenRyuSubMG : MonoBehaviour
{
	public Hanshi[] Hanshi;
	public JsPlayer P;
	public JsPlayerR PR;
	public JsGlobalInfo G;
	public List<int> list;
	public RoomText SubT;
	public string[] Str0;
	public Senryu phase;
	public int choice;
	public int day;
	public Text[] But;
	public int[] Ids;
	public bool[] rest;
	
	public virtual void Start()
	{
		R_TableMG r_TableMG = GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
		this.P = r_TableMG.P;
		this.PR = r_TableMG.PR;
		this.G = r_TableMG.G;
		this.day = this.PR.Day;
		// With no motivation, button 0 is disabled from the outset, so the first write cannot
		// begin.
		if (this.PR.Motivation < 1)
		{
			this.ButtonOn(0, false);
			this.StartCoroutine(this.SubT.Draw("ダメだ、やる気しない", 0.4f));
		}
		else
		{
			this.StartCoroutine(this.SubT.Draw(RandomOne.Str(this.Str0), 0.4f));
		}
		// Nine slots are three sheets by three lines, indexed sheet * 3 + line; a false `rest`
		// entry means that slot gets a new word on the next Writing.
		this.rest = new bool[9];
		this.Ids = new int[9];
	}
	
	public virtual void Back()
	{
		for (int i = 0; i < 2; i++)
		{
			this.ButtonOn(i, false);
		}
		this.StartCoroutine(this.BackSub());
	}
	
	public virtual IEnumerator BackSub()
	{
		for (int i = 0; i < this.Hanshi.Length; i++)
		{
			UnityEngine.Object.Destroy(this.Hanshi[i].gameObject);
		}
		this.StartCoroutine(this.SubT.Draw("うーん、やめとこうか", 0.3f));
		yield return new WaitForSeconds(0.5f);
		// The half-second wait lets the message start before the table manager takes over.
		this.StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());
		UnityEngine.Object.Destroy(this.gameObject, 0.45f);
	}
	
	/// <summary>
	/// Clicks count only in the written phase: clicking the already highlighted sheet again
	/// confirms it through Fix, while any other click moves the highlight.
	/// </summary>
	public virtual void Chosen(int i)
	{
		if (this.phase == Senryu.written)
		{
			this.StartCoroutine(this.Hanshi[i].Chosen(true));
			if (this.choice == i)
			{
				this.Fix();
			}
			else
			{
				if (this.choice != -1)
				{
					this.StartCoroutine(this.Hanshi[this.choice].Chosen(false));
				}
				this.choice = i;
			}
		}
	}
	
	public virtual void LineChosen(int i)
	{
		this.rest[i] = !this.rest[i];
		if (this.rest[i])
		{
			Color color = this.Hanshi[this.choice].tex[i % 3].color;
			color.a = 1f;
			this.Hanshi[this.choice].tex[i % 3].color = color;
		}
		else
		{
			Color color2 = this.Hanshi[this.choice].tex[i % 3].color;
			color2.a = 0f;
			this.Hanshi[this.choice].tex[i % 3].color = color2;
		}
		// The first button's label shows whether all three lines of the chosen sheet are still
		// kept.
		if (this.rest[this.choice * 3] && this.rest[this.choice * 3 + 1] && this.rest[this.choice * 3 + 2])
		{
			this.But[0].text = "完成";
		}
		else
		{
			this.But[0].text = "手直し";
		}
	}
	
	public virtual void Write()
	{
		this.StartCoroutine(this.WriteSub());
	}
	
	public virtual IEnumerator WriteSub()
	{
		// Each call advances one phase: none writes all sheets, fix rerolls the chosen sheet, and
		// made saves the motto.
		if (this.phase != Senryu.none)
		{
			if (this.phase != Senryu.written)
			{
				if (this.phase == Senryu.fix)
				{
					this.StartCoroutine(this.Rewrite());
				}
				else if (this.phase == Senryu.made)
				{
					this.StartCoroutine(this.Upload());
					yield break;
				}
			}
			else
			{
				Debug.LogError("Unexpected!!");
			}
		}
		else
		{
			// Motivation is spent and saved before anything is drawn.
			this.PR.Motivation = this.PR.Motivation - 1;
			JsDataManager.SaveSceneR(this.PR);
			this.phase = Senryu.written;
			yield return this.StartCoroutine(this.Writing(-1));
			this.choice = -1;
			// Writing re-enabled both buttons, so button 0 is switched off again and a sheet must
			// be picked through Chosen.
			this.ButtonOn(0, false);
		}
	}
	
	/// <summary>
	/// `hns` of -1 redraws all three sheets; otherwise only that sheet is redrawn.
	/// </summary>
	public virtual IEnumerator Writing(int hns)
	{
		int i = 0;
		for (; i < 2; )
		{
			this.ButtonOn(i, false);
			i++;
		}
		JsGlobalR r = JsDataManager.LoadGlobalR();
		this.list.Clear();
		int j;
		i = (j = 0);
		while (i < r.KeepWord.Length)
		{
			// Candidates are the indices of nonzero `KeepWord` entries.
			if (r.KeepWord[i] != 0)
			{
				this.list.Add(i);
			}
			i++;
		}
		j = 0;
		while (j < this.Ids.Length)
		{
			if (!this.rest[j])
			{
				this.Ids[j] = this.list[UnityEngine.Random.Range(0, this.list.Count)];
			}
			j++;
		}
		i = 0;
		while (i < 3)
		{
			if (i == hns || hns == -1)
			{
				string[] words = new string[3];
				bool[] kept = new bool[3];
				j = 0;
				while (j < words.Length)
				{
					words[j] = AllKeep.Word[this.Ids[j + i * 3]];
					kept[j] = this.rest[i * 3 + j];
					j++;
				}
				// `i` is advanced inside the call, so each sheet is drawn in turn and awaited.
				yield return this.StartCoroutine(this.Hanshi[i++].DrawSenRyu(words, kept));
			}
			else
			{
				i++;
			}
		}
		this.P.SceneSub[2] = 1;
		// Fewer than four candidate words picks a different message.
		if (this.list.Count < 4)
		{
			this.StartCoroutine(this.SubT.Draw("これはヒドイ", 0.3f));
		}
		else
		{
			this.StartCoroutine(this.SubT.Draw("どれにしようかな？", 0.6f));
		}
		// Every slot is marked kept, so only lines toggled later through LineChosen are rerolled.
		j = 0;
		while (j < 9)
		{
			this.rest[j] = true;
			j++;
		}
		i = 0;
		while (i < 2)
		{
			this.ButtonOn(i, true);
			i++;
		}
	}
	
	public virtual void Fix()
	{
		for (int i = 0; i < 3; i++)
		{
			if (i != this.choice)
			{
				this.StartCoroutine(this.Hanshi[i].Erase());
			}
		}
		this.phase = Senryu.fix;
		// Only the chosen sheet's lines accept clicks, feeding LineChosen.
		this.Hanshi[this.choice].LineInteractable(true);
		this.StartCoroutine(this.SubT.Draw("どの語句を直そう？", 0.3f));
		this.ButtonOn(0, true);
	}
	
	public virtual IEnumerator Rewrite()
	{
		// The phase is set before redrawing, so the next Write call uploads.
		this.phase = Senryu.made;
		this.Hanshi[this.choice].LineInteractable(false);
		yield return this.StartCoroutine(this.Writing(this.choice));
		this.StartCoroutine(this.SubT.Draw("座右の銘にしようか。", 0.4f));
		this.But[0].text = "OK!";
		this.But[1].text = "お蔵入り";
	}
	
	public virtual IEnumerator Upload()
	{
		Debug.Log("Upload");
		int i = 0;
		for (; i < 2; )
		{
			this.ButtonOn(i, false);
			i++;
		}
		int[] motto = new int[3];
		i = 0;
		while (i < motto.Length)
		{
			// The motto is the chosen sheet's three word ids.
			motto[i] = this.Ids[i + this.choice * 3];
			i++;
		}
		this.PR.Motto = motto;
		bool paraUp = false;
		string paraStr = null;
		// Confidence rises with a 20% chance; otherwise courage rises with a 40% chance, about 32%
		// overall.
		if (UnityEngine.Random.value >= 0.2f)
		{
			if (UnityEngine.Random.value < 0.4f)
			{
				paraUp = true;
				this.PR.BaseCour = this.PR.BaseCour + 0.5f;
				paraStr = "..少し勇気が湧いた！";
			}
		}
		else
		{
			paraUp = true;
			this.PR.BaseConf = this.PR.BaseConf + 0.5f;
			paraStr = "..少し自信がついた！";
		}
		JsDataManager.SaveSceneR(this.PR);
		i = 0;
		while (i < this.Hanshi.Length)
		{
			if (i != this.choice)
			{
				UnityEngine.Object.Destroy(this.Hanshi[i].gameObject, 0.4f);
			}
			i++;
		}
		this.StartCoroutine(this.Hanshi[this.choice].Stamp(this.PR.Day, this.PR.HandleName));
		yield return new WaitForSeconds(1f);
		this.StartCoroutine(this.SubT.Draw(paraStr, 0.3f));
		// The coroutine waits for a left mouse click before closing.
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		this.StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());
		UnityEngine.Object.Destroy(this.Hanshi[this.choice].gameObject);
		UnityEngine.Object.Destroy(this.gameObject, 0.45f);
	}
	
	/// <summary>
	/// The `Text` sits under its `Button`; a disabled label is made fully transparent.
	/// </summary>
	public virtual void ButtonOn(int i, bool on)
	{
		this.But[i].transform.parent.GetComponent<Button>().interactable = on;
		if (on)
		{
			this.But[i].color = Color.white;
		}
		else
		{
			this.But[i].color = new Color(0.2f, 0.2f, 0.2f, 0f);
		}
	}
	
	public virtual void Main()
	{
	}
}
