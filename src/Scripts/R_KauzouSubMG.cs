/*
 * Drives a shop panel. Start loads an item list prefab, waits two frames, links to the R_TableMG
 * on the "MG" object, plays a timed login animation, then enables the buttons and fills the cards.
 * Cards 0–5 show a page of the chosen category or, while shopCategory is -1, random items with
 * captions; cards 6–9 show random items without captions. A first click on a card checks whether
 * it can be bought and stores choice and buyable; a second click on that card pays, sets its flag
 * and saves. The action flag blocks clicks, category and page changes and Back while a purchase or
 * close runs.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine.UI;
using System.Collections.Generic;

[Serializable]
public class R_KauzouSubMG : MonoBehaviour
{
	public JsPlayer P;
	public JsPlayerR PR;
	public JsGlobalInfo G;
	public int day;
	public Color[] priceColor;
	public int shopCategory;
	public int page;
	public ShopItemList List;
	public Text[] comment;
	public GameObject[] pageScroll;
	public ShopItem[] item;
	public int choice;
	public bool buyable;
	public bool rm;
	public GameObject[] Card;
	public Image[] Cimg;
	public Image[] Iimg;
	public Text[] Iname;
	public Text[] Iprice;
	public Text[] Icaption;
	public int[] Icat;
	public int[] Iid;
	/// <summary>
	/// One of these lines is picked at random after the first waiting phase of Start.
	/// </summary>
	private string[] thought = new string[]
	{
"あ、アレ使い切ったっけ？",
"そろそろ新しいのもいいなぁ",
"はぁ、お金稼ぐのも大変だ...."
};
	private string[] greeting;
	public GameObject panel;
	public Text handle;
	public Button X;
	public bool action;
	public Button[] categoryButton;
	public GameObject OBJ;
	/// <summary>
	/// Text on the object named "JS2CS"; purchases priced in JPY write "buy:" plus the item id here
	/// instead of deducting a balance.
	/// </summary>
	private Text js2cs;

	public IEnumerator Start()
	{
		R_TableMG r_TableMG = GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
		this.OBJ = UnityEngine.Object.Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
		yield return null;
		yield return null;
		this.js2cs = (GameObject.Find("JS2CS") as GameObject).GetComponent("Text") as Text;
		Debug.Log("RKauzouSubMG JS2CS");
		r_TableMG.RMT.Init(this);
		this.List = this.OBJ.GetComponent<ShopItemList>();
		this.List.InitId();
		this.P = r_TableMG.P;
		this.PR = r_TableMG.PR;
		this.G = r_TableMG.G;
		this.day = this.PR.Day;
		// A category of -1 means the random front page; a choice of -1 means no card is selected.
		this.shopCategory = -1;
		this.choice = -1;
		this.page = 0;
		this.StartCoroutine(FIO.Tex(this.comment[2], true, 0.5f));
		string hN = this.PR.HandleName;
		float t = 0f;
		// The phase lasts a random 0.8 to 1.8 seconds, and a dot is added about every 0.3 s, so a
		// few dots appear.
		float d = UnityEngine.Random.value + 0.8f;
		float t2 = 0f;
		this.handle.text = "Nummy自動入力中\n";
		this.StartCoroutine(FIO.Tex(this.comment[3], true, 0.5f));
		while (t < d)
		{
			t += Time.deltaTime;
			t2 += Time.deltaTime;
			if (t2 > 0.3f)
			{
				this.handle.text = this.handle.text + ".";
				t2 = 0f;
			}
			yield return null;
		}
		this.comment[3].text = RandomOne.Str(this.thought);
		this.StartCoroutine(FIO.Tex(this.comment[3], true, 0.8f));
		t = 0f;
		t2 = 0f;
		d = UnityEngine.Random.value + 0.7f;
		this.handle.text = "Nummy解析中\n";
		while (t < d)
		{
			t += Time.deltaTime;
			t2 += Time.deltaTime;
			if (t2 > 0.3f)
			{
				this.handle.text = this.handle.text + ".";
				t2 = 0f;
			}
			yield return null;
		}
		this.handle.text = "ログインしました。";
		this.X.interactable = true;
		int i = 0;
		while (i < this.categoryButton.Length)
		{
			this.categoryButton[i].interactable = true;
			i++;
		}
		// With shopCategory -1, ItemSet fills cards 0–5 through RandomSet(true), and
		// RandomSet(false) then fills cards 6–9.
		this.ItemSet();
		this.RandomSet(false);
		yield return new WaitForSeconds(0.5f);
		this.handle.text = "こんにちは！\n" + hN + "さん";
		// level picks the comment: days up to 35 give 0, days 36–89 give 1, and day 90 and later
		// pass both tests and give 2.
		int day = this.PR.Day;
		int level = 0;
		if (day > 35)
		{
			level++;
		}
		if (day > 89)
		{
			level++;
		}
		this.comment[0].text = this.List.Comment[level];
		this.comment[1].text = this.List.Comment[3];
	}

	public void Chosen(int i)
	{
		if (this.action)
		{
			return;
		}
		this.StartCoroutine(this.ChosenSub(i));
	}

	public IEnumerator ChosenSub(int i)
	{
		ShopItem shopItem = this.item[i];
		// A click on a different card only evaluates it; a click on the card already chosen buys
		// it if buyable.
		if (i != this.choice)
		{
			if (this.choice != -1)
			{
				this.Cimg[this.choice].color = Color.white;
			}
			this.buyable = true;
			Debug.Log("Chosen:" + i + ":" + shopItem.Name);
			Color white = Color.white;
			Money priceType = shopItem.PriceType;
			// JPY items skip the balance check and stay buyable at this step.
			if (priceType == Money.JPY)
			{
				Debug.Log("RKauzouSubMG ChosenSub " + shopItem.Id);
			}
			else
			{
				if (priceType == Money.RM)
				{
					this.buyable = (this.G.RM >= shopItem.Price);
				}
				else
				{
					if (priceType == Money.ZP)
					{
						this.buyable = (this.PR.Money >= shopItem.Price);
					}
				}
			}
			string text = "お金が...";
			if (this.buyable)
			{
				text = "これ買おっかな〜";
				white = new Color(0.5f, 1f, 0.7f, 1f);
				BagCat category = shopItem.Category;
				if (category == BagCat.card)
				{
					// Card items find their owned flag through PCT, indexed by item id; the other
					// listed categories index their flag arrays by id directly, and unlisted
					// categories skip this check.
					this.buyable = !this.PR.ShopItem2[this.List.PCT[shopItem.Id]];
					Debug.Log("PCcheck:" + this.buyable + "(" + shopItem.Id + ")");
				}
				else
				{
					if (category == BagCat.magic)
					{
						this.buyable = !this.PR.ShopItem3[shopItem.Id];
					}
					else
					{
						if (category == BagCat.nuigurumi)
						{
							this.buyable = !this.PR.ShopItem3_Nui[shopItem.Id];
						}
						else
						{
							if (category == BagCat.seasoning)
							{
								this.buyable = !this.PR.ShopItem4[shopItem.Id];
							}
						}
					}
				}
				if (!this.buyable)
				{
					text = "これは持ってたはず...";
				}
				else
				{
					// An item that is not owned is still refused when its BaggageFlg entry, which
					// a purchase below sets, is already true.
					int item = this.List.RevertItemId(shopItem);
					this.buyable = !this.PR.BaggageFlg[item];
					if (!this.buyable)
					{
						text = "今ポチったやつだ。";
					}
				}
			}
			else
			{
				white = new Color(1f, 0.6f, 0.65f, 1f);
			}
			this.choice = i;
			this.Cimg[i].color = white;
			Color color = this.comment[3].color;
			color.a = 0f;
			this.comment[3].color = color;
			this.comment[3].text = text;
			this.StartCoroutine(FIO.Tex(this.comment[3], true, 0.4f));
		}
		else
		{
			// A second click on an unbuyable card does nothing.
			if (this.buyable)
			{
				this.action = true;
				Debug.Log("Buy");
				// flag marks a JPY purchase: its BaggageFlg is not set here, and action stays true
				// for 5 s instead of 0.5 s.
				bool flag = false;
				Money priceType = shopItem.PriceType;
				if (priceType == Money.JPY)
				{
					flag = true;
					Debug.Log(RuntimeServices.op_Addition("RKauzouSubMG ChosenSub decide ", shopItem.Id));
					this.js2cs.text = RuntimeServices.op_Addition("buy:", shopItem.Id);
				}
				else
				{
					if (priceType == Money.RM)
					{
						this.G.RM -= shopItem.Price;
					}
					else
					{
						if (priceType == Money.ZP)
						{
							this.PR.Money -= shopItem.Price;
						}
					}
				}
				if (!flag)
				{
					int item2 = this.List.RevertItemId(shopItem);
					this.PR.BaggageFlg[item2] = true;
				}
				// Scene data and global info are both saved after every purchase, including JPY
				// ones where neither was changed here.
				JsDataManager.SaveSceneR(this.PR);
				JsDataManager.SetGlobalInfo(this.G);
				this.Cimg[this.choice].color = new Color(1f, 0.9f, 0.3f, 1f);
				yield return new WaitForSeconds(0.5f);
				this.Cimg[this.choice].color = Color.white;
				if (flag)
				{
					yield return new WaitForSeconds(4.5f);
				}
				this.action = false;
				this.choice = -1;
				this.buyable = false;
				// Bought redraws the money display through the MoneyCtrl on the "TextLayer"
				// object.
				this.Bought();
			}
		}
	}

	public void Bought()
	{
		GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Draw();
	}

	public void Back()
	{
		if (this.action)
		{
			return;
		}
		// action is never reset here; the component destroys itself after 0.45 s, so all input is
		// ignored until then.
		this.action = true;
		this.StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());
		UnityEngine.Object.Destroy(this.panel);
		UnityEngine.Object.Destroy(this.OBJ);
		UnityEngine.Object.Destroy(this.gameObject, 0.45f);
	}

	public void CategorySet(int i)
	{
		// Reselecting the current category is ignored, so the page is not reset to 0.
		if (this.shopCategory == i)
		{
			return;
		}
		if (this.action)
		{
			return;
		}
		this.shopCategory = i;
		this.page = 0;
		this.ItemSet();
		this.RandomSet(false);
	}

	public void PageScroll(bool next)
	{
		if (this.action)
		{
			return;
		}
		// page has no bounds check here; ItemSet hides the previous button on page 0 and the next
		// button on the last page.
		if (next)
		{
			this.page++;
		}
		else
		{
			this.page--;
		}
		this.ItemSet();
		this.RandomSet(false);
	}

	public void ItemSet()
	{
		this.choice = -1;
		if (this.shopCategory == -1)
		{
			this.RandomSet(true);
			this.pageScroll[0].SetActive(false);
			this.pageScroll[1].SetActive(false);
		}
		else
		{
			ShopItem[] items = null;
			// Category 4 maps to seasoning, 0–2 are cast straight to BagCat, and 3 joins magic,
			// nuigurumi and furniture into one list.
			if (this.shopCategory == 4)
			{
				items = this.List.GetCategory(BagCat.seasoning, true);
			}
			else if (this.shopCategory == 0 || this.shopCategory == 1 || this.shopCategory == 2)
			{
				items = this.List.GetCategory((BagCat)this.shopCategory, true);
			}
			else if (this.shopCategory == 3)
			{
				items = (ShopItem[])RuntimeServices.AddArrays(typeof(ShopItem), (ShopItem[])RuntimeServices.AddArrays(typeof(ShopItem), this.List.GetCategory(BagCat.magic, true), this.List.GetCategory(BagCat.nuigurumi, true)), this.List.GetCategory(BagCat.furniture, true));
			}
			int count = items.Length;
			int index = 0;
			for (int i = 0; i < 6; i++)
			{
				this.Cimg[i].color = Color.white;
				// Six cards per page: page 2 shows items 12 to 17.
				index = i + this.page * 6;
				if (index < count)
				{
					this.item[i] = items[index];
					this.Iimg[i].sprite = this.item[i].Img;
					this.Iimg[i].SetNativeSize();
					this.Iname[i].text = this.item[i].Name;
					this.Iprice[i].text = this.item[i].Price + this.List.PriceTypeT[(int)this.item[i].PriceType];
					this.Iprice[i].color = this.priceColor[(int)this.item[i].PriceType];
					this.Icaption[i].text = this.item[i].Caption;
					this.Card[i].SetActive(true);
				}
				else
				{
					this.Card[i].SetActive(false);
				}
			}
			this.pageScroll[0].SetActive(this.page != 0);
			// After the loop index is page*6+5; with 13 items, page 1 ends at 11 and 12 > 11 shows
			// next, page 2 ends at 17 and hides it.
			this.pageScroll[1].SetActive(count - 1 > index);
		}
	}

	public void RandomSet(bool up)
	{
		// up fills cards 0–5 with captions; otherwise cards 6–9 are filled without captions.
		int start = 0;
		int end = 6;
		if (!up)
		{
			start = 6;
			end = 10;
		}
		ShopItem[] items = null;
		for (int i = start; i < end; i++)
		{
			this.Cimg[i].color = Color.white;
			// The upper bound is exclusive, so categories 1–4 are drawn; the same item can appear
			// on several cards.
			int category = UnityEngine.Random.Range(1, 5);
			items = this.List.GetCategory((BagCat)category, true);
			int index = UnityEngine.Random.Range(0, items.Length);
			Debug.Log("IL:" + i + "=>" + category + "_" + index);
			this.item[i] = items[index];
			this.Iimg[i].sprite = this.item[i].Img;
			this.Iimg[i].SetNativeSize();
			this.Iname[i].text = this.item[i].Name;
			this.Iprice[i].text = this.item[i].Price.ToString() + this.List.PriceTypeT[(int)this.item[i].PriceType];
			this.Iprice[i].color = this.priceColor[(int)this.item[i].PriceType];
			if (up)
			{
				this.Icaption[i].text = this.item[i].Caption;
			}
			this.Card[i].SetActive(true);
		}
	}

	public void RMT(int id)
	{
		Debug.Log(RuntimeServices.op_Addition("RMT bought:", id));
		// The array is indexed by id; entry 0 is never used because id 0 is rejected. For example
		// id 3 adds 640 to G.RM.
		int[] array = new int[]
		{
			0,
			120,
			300,
			640,
			1280
		};
		// Ids outside 1–4 only log an error; nothing is added or saved.
		if (id < 1 || id > 4)
		{
			Debug.LogError("RMT:ID Error!!");
		}
		else
		{
			this.G.RM += array[id];
			JsDataManager.SetGlobalInfo(this.G);
			this.Bought();
		}
	}
}
