/*
 * Shows an enemy's name, sprite and health from an EnemyList prefab that Init loads by layer
 * number, so Init must run before Run. Mode 3 shows the real name and image; other modes show a
 * grey placeholder name and sprite chosen by the enemy's Moya index. Kill fades the texts and sets
 * id to -1.
 */
#pragma warning disable 219, 109
using System;
using UnityEngine;
using UnityEngine.UI;
public class EnameCtrl : MonoBehaviour
{
	public bool appears = false;
	public UnityEngine.UI.Text Tex;
	public string nam;
	public UnityEngine.Sprite img;
	public bool imgLoad = false;
	public int id = 0;
	public GraphicCtrl GrCt;
	public int scope = 0;
	public Bar bar;
	public UnityEngine.UI.Text hp;
	public bool hpval = false;
	public EnemyList List;
	public Enemy E;
	public virtual void Init( int ly)
	{
		GameObject a = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("DataList/EnemyList" + ly)) as UnityEngine.GameObject;
		a.transform.SetParent(this.transform,false);
		List = a.GetComponent<EnemyList>();
	}

	public virtual void Reset()
	{
		Color b = Tex.color;
		b.a = 1f;
		Tex.color = b;
		b = hp.color;
		b.a = 1f;
		hp.color = b;
		imgLoad = false;
	}

	public virtual void Run( int mg, int sc, int ID)
	{
		Debug.Log("GrCt Draw");
		// Mode 2 restores full text alpha after an earlier Kill fade and lets the real sprite load
		// again.
		if(mg == 2)
		{
			Reset();
		}
		scope = sc;
		if(scope == 1)
		{
			hp.enabled = true;
		}
		id = ID;
		E = List.Id[id];
		Tex.enabled = true;
		if(mg == 3)
		{
			ChangeName();
		}
		else
		{
			Tex.color = new Color(0.5f,0.5f,0.5f,1f);
			int a = E.Moya;
			nam = List.MoyaNameT[a];
			img = Resources.Load<Sprite>("EnemyMoya/Moya" + a);
			GrCt.Set(img,Color.white,1,Vector3.zero,6f);
			Tex.text = nam;
		}
	}

	public virtual void ChangeName()
	{
		Tex.color = new Color(1,1,1,1f);
		nam = E.Name;
		// imgLoad stops repeat calls from reloading the sprite until Reset clears it.
		if(!imgLoad)
		{
			img = Resources.Load<Sprite>("Enemy/" + E.Img);
			GrCt.Set(img,Color.white,1,Vector3.zero,1f);
			imgLoad = true;
		}
		Tex.text = nam;
	}

	public virtual void BarDraw( float HP)
	{
		// Scope 2 leaves the bar unchanged, while scope 1 also prints the raw value.
		if(scope != 2)
		{
			StartCoroutine_Auto(bar.Draw(HP));
		}
		if(scope == 1)
		{
			hp.text = HP.ToString();
		}
	}

	public virtual void Kill()
	{
		GrCt.Vanish(1,1f);
		StartCoroutine(FIO.Tex(Tex,false,1));
		StartCoroutine(FIO.Tex(hp,false,1));
		id = -1;
		Tex.text = string.Empty;
		hp.text = string.Empty;
	}

	public virtual void Main()
	{
	}

}
#pragma warning restore 219, 109
