using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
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
	
	public R_SenRyuSubMG()
	{
	}
	
	public virtual void Start()
	{
		R_TableMG r_TableMG = ((R_TableMG)GameObject.FindWithTag("MG").GetComponent(typeof(R_TableMG)));
		this.P = r_TableMG.P;
		this.PR = r_TableMG.PR;
		this.G = r_TableMG.G;
		this.day = this.PR.Day;
		bool flag = this.PR.Motivation < 1;
		if (flag)
		{
			this.ButtonOn(0, false);
			this.StartCoroutine(this.SubT.Draw("ダメだ、やる気しない", (float)0.4));
		}
		else
		{
			this.StartCoroutine(this.SubT.Draw(RandomOne.Str(this.Str0), (float)0.4));
		}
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
		for (int i = 0; i < ((Array)this.Hanshi).Length; i++)
		{
			UnityEngine.Object.Destroy(this.Hanshi[i].gameObject);
		}
		this.StartCoroutine(this.SubT.Draw("うーん、やめとこうか", (float)0.3));
		yield return (object)new WaitForSeconds((float)0.5);
		this.StartCoroutine(((R_TableMG)GameObject.FindWithTag("MG").GetComponent(typeof(R_TableMG))).SubCancel());
		UnityEngine.Object.Destroy(this.gameObject, (float)0.45);
	}
	
	public virtual void Chosen(int i)
	{
		bool flag = this.phase != Senryu.written;
		if (!flag)
		{
			this.StartCoroutine(this.Hanshi[i].Chosen(true));
			bool flag2 = this.choice == i;
			if (flag2)
			{
				this.Fix();
			}
			else
			{
				bool flag3 = this.choice != -1;
				if (flag3)
				{
					this.StartCoroutine(this.Hanshi[this.choice].Chosen(false));
				}
				this.choice = i;
			}
		}
	}
	
	public virtual void LineChosen(int i)
	{
		ref bool reference = ref this.rest[i];
		reference = !this.rest[i];
		if (this.rest[i])
		{
			int a = 1;
			Color color = this.Hanshi[this.choice].tex[i % 3].color;
			color.a = (float)a;
			this.Hanshi[this.choice].tex[i % 3].color = color;
		}
		else
		{
			int a2 = 0;
			Color color2 = this.Hanshi[this.choice].tex[i % 3].color;
			color2.a = (float)a2;
			this.Hanshi[this.choice].tex[i % 3].color = color2;
		}
		bool flag = this.rest[this.choice * 3] && this.rest[this.choice * 3 + 1] && this.rest[this.choice * 3 + 2];
		if (flag)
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
		Senryu enum0 = this.phase;
		if (enum0 != Senryu.none)
		{
			if (enum0 != Senryu.written)
			{
				if (enum0 == Senryu.fix)
				{
					this.StartCoroutine(this.Rewrite());
				}
				else if (enum0 == Senryu.made)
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
			this.PR.Motivation = this.PR.Motivation - 1;
			JsDataManager.SaveSceneR(this.PR);
			this.phase = Senryu.written;
			yield return this.StartCoroutine(this.Writing(-1));
			this.choice = -1;
			this.ButtonOn(0, false);
		}
	}
	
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
				int num = UnityEngine.Random.Range(0, this.list.Count);
				this.Ids[j] = this.list[num];
			}
			j++;
		}
		i = 0;
		while (i < 3)
		{
			bool flag = i != hns && hns != -1;
			if (!flag)
			{
				string[] array = new string[3];
				bool[] array2 = new bool[3];
				j = 0;
				while (j < array.Length)
				{
					array[j] = AllKeep.Word[this.Ids[j + i * 3]];
					ref bool reference = ref array2[j];
					reference = this.rest[i * 3 + j];
					j++;
				}
				int num2;
				i = (num2 = i) + 1;
				yield return this.StartCoroutine(this.Hanshi[num2].DrawSenRyu(array, array2));
			}
			else
			{
				i++;
			}
		}
		this.P.SceneSub[2] = 1;
		bool flag2 = this.list.Count < 4;
		if (flag2)
		{
			this.StartCoroutine(this.SubT.Draw("これはヒドイ", (float)0.3));
		}
		else
		{
			this.StartCoroutine(this.SubT.Draw("どれにしようかな？", (float)0.6));
		}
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
			bool flag = i == this.choice;
			if (!flag)
			{
				this.StartCoroutine(this.Hanshi[i].Erase());
			}
		}
		this.phase = Senryu.fix;
		this.Hanshi[this.choice].LineInteractable(true);
		this.StartCoroutine(this.SubT.Draw("どの語句を直そう？", (float)0.3));
		this.ButtonOn(0, true);
	}
	
	public virtual IEnumerator Rewrite()
	{
		this.phase = Senryu.made;
		this.Hanshi[this.choice].LineInteractable(false);
		yield return this.StartCoroutine(this.Writing(this.choice));
		this.StartCoroutine(this.SubT.Draw("座右の銘にしようか。", (float)0.4));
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
		int[] array = new int[3];
		i = 0;
		while (i < array.Length)
		{
			array[i] = this.Ids[i + this.choice * 3];
			i++;
		}
		this.PR.Motto = array;
		bool paraUp = false;
		string paraStr = null;
		bool flag = UnityEngine.Random.value >= (float)0.2;
		if (flag)
		{
			bool flag2 = UnityEngine.Random.value >= (float)0.4;
			if (!flag2)
			{
				paraUp = true;
				this.PR.BaseCour = this.PR.BaseCour + (float)0.5;
				paraStr = "..少し勇気が湧いた！";
			}
		}
		else
		{
			paraUp = true;
			this.PR.BaseConf = this.PR.BaseConf + (float)0.5;
			paraStr = "..少し自信がついた！";
		}
		JsDataManager.SaveSceneR(this.PR);
		i = 0;
		while (i < ((Array)this.Hanshi).Length)
		{
			bool flag3 = i != this.choice;
			if (flag3)
			{
				UnityEngine.Object.Destroy(this.Hanshi[i].gameObject, (float)0.4);
			}
			i++;
		}
		this.StartCoroutine(this.Hanshi[this.choice].Stamp(this.PR.Day, this.PR.HandleName));
		yield return (object)new WaitForSeconds((float)1);
		this.StartCoroutine(this.SubT.Draw(paraStr, (float)0.3));
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		this.StartCoroutine(((R_TableMG)GameObject.FindWithTag("MG").GetComponent(typeof(R_TableMG))).SubCancel());
		UnityEngine.Object.Destroy(this.Hanshi[this.choice].gameObject);
		UnityEngine.Object.Destroy(this.gameObject, (float)0.45);
	}
	
	public virtual void ButtonOn(int i, bool on)
	{
		((Selectable)((Button)((Component)this.But[i].transform.parent).GetComponent(typeof(Button)))).interactable = on;
		if (on)
		{
			this.But[i].color = Color.white;
		}
		else
		{
			this.But[i].color = new Color((float)0.2, (float)0.2, (float)0.2, (float)0);
		}
	}
	
	public virtual void Main()
	{
	}
}
