/*
 * Runs the room scene for the active save slot. It loads the player's saved data, places sprites
 * for any owned Nui items, and then branches. With motivation left, it delivers pending parcels,
 * shows a room line and enables taps on the text. With none left, it shows a wake-up line and
 * waits for a tap to load the bed scene. The chosen flag blocks ChosenItem until Start finishes,
 * and BaggageCheck feeds each parcel through GetBaggage, which credits PR and saves it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class RoomMG : MonoBehaviour{
	public JsPlayer P;
	public JsPlayerR PR;
	public JsPlayerSub P2;
	public GameObject EF;
	public RoomText Tex;

	public bool noMotivation;
	public string[] Str0;
	public string[] Str1;
	public string[] BookStr;
	/// <summary>
	/// True while startup, a scene change or the bookshelf animation runs; ChosenItem ignores taps
	/// while it is set.
	/// </summary>
	public bool chosen;
	/// <summary>
	/// Set when the first parcel is announced, so later parcels skip the doorbell lines; Start then
	/// also skips the normal room line.
	/// </summary>
	public bool baggage;
	public BaggageList BL;
	public ShopItemList IL;

	public string[] AwakeT;
	public Image[] NuiImg;

	// Use this for initialization
	public virtual IEnumerator Start () {
		chosen = true;
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(G.UsingSlot);
		PR = JsDataManager.LoadPlayerR(G.UsingSlot);
		P2 = JsDataManager.LoadPlayerSub(G.UsingSlot);
		EF = GameObject.FindWithTag("EffectLayer");
		if(!EF){
			EF = Instantiate(Resources.Load ("UI/R_EffectRoot")) as GameObject;
			GameObject.FindWithTag("EffectLayer").AddComponent<EffectLayer>();
		}
		GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Active(false);

		Draw();

		// Layers 1 and 2 use BaggageList0, layers 3 and 4 use BaggageList1, and any other layer
		// falls back to 0.
		int TL = 0;
		switch(P2.Layer){
			case 1: case 2: TL = 0; break;
			case 3: case 4: TL = 1; break;
		}
		GameObject obj;

		obj = Instantiate(Resources.Load ("DataList/Reality/BaggageList" + TL)) as GameObject;
		BL = obj.GetComponent<BaggageList>();

		obj = Instantiate(Resources.Load ("DataList/Reality/RealItemList")) as GameObject;
		IL = obj.GetComponent<ShopItemList>();

		noMotivation = PR.Motivation <= 0;
		if(!noMotivation){
			// -1 means no room line has been picked yet, so parcels are checked only on that first
			// entry; the saved index keeps the same line on a reload.
			if(P.SceneSub[3] == -1){
				yield return StartCoroutine(BaggageCheck());
				P.SceneSub[3] = RandomOne.StrIndex(Str0);
			}
			if(!baggage){
				Tex.SetColor(Color.white);
				StartCoroutine(Tex.Draw(Str0[P.SceneSub[3]], 1f));
			}
			JsDataManager.SaveScene(P);
			JsDataManager.SaveSceneR(PR);
			Tex.GetComponent<Button>().interactable = true;

			Destroy(BL.gameObject);
			Destroy(IL.gameObject);
		}else{
			// An "@" entry for the day means use a random Str1 line instead.
			if(AwakeT[PR.Day] != "@")	
				yield return StartCoroutine(Tex.Draw(AwakeT[PR.Day], 1f));
			else
				yield return StartCoroutine(Tex.Draw(RandomOne.Str(Str1), 1f));
			StartCoroutine(GoToBed());
		}
		chosen = false;
	}
	public virtual void Draw(){
		// The loop clears each flag in ShopItem3_Nui once its sprite is placed, so the owned flags
		// are copied here and restored at the end.
		bool[] owned = (bool[])PR.ShopItem3_Nui.Clone();
		// nuifunwari
		while(PR.ShopItem3_Nui[0] || PR.ShopItem3_Nui[1] || PR.ShopItem3_Nui[2] || PR.ShopItem3_Nui[3] || PR.ShopItem3_Nui[4] || PR.ShopItem3_Nui[5]){
			for(int i = 0; i < PR.ShopItem3_Nui.Length; i++){
				if(PR.ShopItem3_Nui[i]){
					for(int j = 0; j < NuiImg.Length; j++){
						// Each flagged item tries the empty slots in order with a 50% chance each,
						// and the outer loop repeats until every flagged item has a slot.
						if(Random.value < 0.5f && !NuiImg[j].sprite){
							Debug.Log("Nui:" + i + "@" + j);
							NuiImg[j].sprite = Resources.Load<Sprite>("Nui/Nui"+i);
							Color col = NuiImg[j].color;
							col.a = 1;
							NuiImg[j].color = col;
							PR.ShopItem3_Nui[i] = false;
							break;
						}
					}
				}
			}
		}
		PR.ShopItem3_Nui = owned;
	}

	public virtual void TextTap(){
		Tex.SetColor(Color.white);
		StartCoroutine(Tex.Draw("さて、何をしようかな...", 0.8f));
	}

	/// <summary>
	/// Waits for the first mouse press before loading the bed scene.
	/// </summary>
	public virtual IEnumerator GoToBed(){
		while(!Input.GetMouseButtonDown(0)) yield return null;
		UnityEngine.SceneManagement.SceneManager.LoadScene("R_Bed");
	}

	public virtual void ChosenItem(int i){
		if(noMotivation || chosen) return;
		// Index 0 opens work, 1 bed, 2 table and 3 cook.
		string[] Str = {"R_Work", "R_Bed", "R_Table", "R_Cook"};
		chosen = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene(Str[i]);
	}

	public virtual void BookShelf(){
	}

	public virtual IEnumerator BookShelfSub(){
		StartCoroutine(Tex.Draw(string.Empty, 0f));
		RectTransform rect = Tex.transform.parent.GetComponent<RectTransform>();
		Debug.Log("Achievement");
		yield return StartCoroutine(RectLerp(rect, 0, 960, 600));
		while(!Input.GetMouseButtonDown(0)) yield return null;
		yield return StartCoroutine(RectLerp(rect, -300, 400, 800));
		chosen = false;
	}

	public virtual IEnumerator RectLerp(RectTransform rect, float ty, float th, float tw){
		float t = 0;
		var oy = rect.anchoredPosition.y;
		var oh = rect.sizeDelta.y;
		var ow = rect.sizeDelta.x;
		while(t < 1){
			// t grows by deltaTime/0.4, so the tween takes about 0.4 seconds; Lerp clamps t past
			// 1, so the last frame lands on the target.
			t += Time.deltaTime / 0.4f;
			var y = Mathf.Lerp(oy, ty, t);
			var tempPos = rect.anchoredPosition;
			tempPos.y = y;
			rect.anchoredPosition = tempPos;
			rect.sizeDelta = Vector3.Lerp(new Vector3(ow, oh, 0), new Vector3(tw, th, 0), t);
			yield return null;
		}
	}

	// baggage

	public virtual IEnumerator BaggageCheck(){
		Tex.SetColor(new Color(0.5f, 1f, 0.9f));

		for(int i = 0; i < PR.BaggageFlg.Length; i++){
			if(PR.BaggageFlg[i]){
				Baggage bag = new Baggage();
				bag.ItemId = i;
				bag.From = BagFrom.Kauzou;
				// The flag is cleared before delivery, so each flagged id is delivered only once.
				PR.BaggageFlg[i] = false;
				yield return StartCoroutine(GetBaggage(bag));
			}
		}
		for(int i = 0; i < BL.Id.Length; i++){
			// A listed parcel arrives on its Day, and only if its Flg event flag is set.
			if(BL.Id[i].Day == PR.TL_Day && PR.RealityDramaFlg[BL.Id[i].Flg]){
				yield return StartCoroutine(GetBaggage(BL.Id[i]));
			}
		}
	}

	public virtual IEnumerator GetBaggage(Baggage bag){
		if(!baggage){
			baggage = true;
			StartCoroutine(Tex.Draw("ピンポーン！", 0.1f));
			while(!Input.GetMouseButtonDown(0)) yield return null;
			StartCoroutine(Tex.Draw("宅配便だ！", 0.3f));
			yield return null;
			while(!Input.GetMouseButtonDown(0)) yield return null;
		}
		string fromStr = BL.FromT[(int)bag.From];
		int[] param = IL.DevideCategoryId(bag.ItemId);
		string name = null;
		Debug.Log("Baggage:" + param[0] + "_" + param[1]);
		if(param[0] == 0) name = "仕送り" + (param[1] * 50) + "ＺＰ";
		else name = IL.GetItem(param[0], param[1]).Name;
		StartCoroutine(Tex.Draw(fromStr + "から" + name + "が届いた！", 0.4f));

		switch(param[0]){
			case 0: PR.Money += param[1] * 50; break;
			case 1:
				int num = 1;
				// In category 1, indices above 3 are packs of five: index 6 adds 5 to item 2.
				if(param[1] > 3){ param[1] -= 4; num = 5;}
				PR.ShopItem1[param[1]] += num;
				break;
			case 2: PR.ShopItem2[IL.PCT[param[1]]] = true; break;
			case 3: PR.ShopItem3[param[1]] = true; break;
			case 4: PR.ShopItem3_Nui[param[1]] = true; break;
			case 6: PR.ShopItem4[param[1]] = true; break;
		}
		JsDataManager.SaveSceneR(PR);
		yield return null;
		while(!Input.GetMouseButtonDown(0)) yield return null;
	}

	public virtual void Main () {
	}
}
