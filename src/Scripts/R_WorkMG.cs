/*
 * Runs a work screen where the player picks up to two goods, then resolves one shift of work on
 * the loaded save. Start loads the saves and item list and shows the available goods. Each pick
 * calls MagicGoodsChosen, which fills the two slots in turn and updates the markers and images.
 * Work then runs WorkSub, which computes the earnings, changes money, motivation and stock, saves
 * both records and plays the work effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;

[System.Serializable]

public class R_WorkMG:MonoBehaviour{

public JsPlayer P;
public JsPlayerR PR;
public ShopItemList RIL;

public ShopItem[] List;

public MagicGoodsList MGL;

public RoomText WorkT;

public Text[] Gtex;

public RectTransform[] GinList;
public RectTransform[] GselectRect;
public ScrollPanel Scroll;

/// <summary>
/// Item ids in the two slots (0 main, 1 sub), with -1 meaning an empty slot.
/// </summary>
public int[] Goods;
public Image[] GoodsImg;


/// <summary>
/// Index (0 or 1) of the slot the next pick fills.
/// </summary>
public int now;

public bool drag;

public Button[] But;
public Text[] ButT;

public string[] ButStr;
public string[] Str0;
public string[] Str1;


public IEnumerator Start(){
	JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
	P = JsDataManager.LoadPlayer(G.UsingSlot);
	PR = JsDataManager.LoadPlayerR(G.UsingSlot);
	
	GameObject obj = Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
	// Waits two frames after instantiating the list before reading its component.
	yield return null;yield return null;
	
	RIL = obj.GetComponent<ShopItemList>();
	List = RIL.GetCategory(BagCat.magic, false);
	Draw ();
	
	GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Active(true);
	// Below 1 motivation the work button is disabled; 10 and under otherwise fall to the random
	// line from Str0.
	if(PR.Motivation < 1){
		SetButton(0,false);
		StartCoroutine_Auto(WorkT.Draw("仕事とかもう無理マジで無理。",0.2f));
	}
	else if(PR.Motivation < 4){
		StartCoroutine_Auto(WorkT.Draw("行きたくないな...仕事。",0.6f));
	}
	else if(PR.Motivation > 10){
		StartCoroutine_Auto(WorkT.Draw("よっしゃ、今日も売りつけたる！",0.3f));
	}
	else{
		StartCoroutine_Auto(WorkT.Draw(RandomOne.Str(Str0),0.5f));
	}
}

public void Work(){
Debug.Log("Work!!");
	// With both slots empty, no work is done and only the button caption changes.
	if(Goods[0] == -1 && Goods[1] == -1) ButT[0].text = ButStr[2];
	else StartCoroutine_Auto(WorkSub());
}

public IEnumerator WorkSub(){
	SetButton(0,false);
	SetButton(1,false);
	StartCoroutine_Auto(WorkT.Draw(RandomOne.Str(Str1),0.5f));

	MagicGoods main = new MagicGoods();
	if(Goods[0] != -1) main = MGL.Id[Goods[0]];
	else main = MGL.NullItem(0);
	
	MagicGoods sub = new MagicGoods();
	if(Goods[1] != -1) sub = MGL.Id[Goods[1]];
	else sub = MGL.NullItem(1);

	float gain = main.Base;
	
	// With motiLv below 1 the else branch scales the base gain by motiLv, so at 0 the gain is just
	// the bonus.
	float motiLv = PR.Motivation / 4;
	
	float bonus = main.BonusBase + sub.BonusBase + Random.value;
	
	if(motiLv >= 1){
		gain += bonus * main.MainBonus * sub.SubBonus + Random.value * motiLv  * 2;
	}
	else{
		gain = gain * motiLv + bonus;
	}
	
	PR.Money = (int)(PR.Money + gain);
	// Takes at most 3, so a motivation of 2 drops to 0 and 7 drops to 4.
	PR.Motivation -= Mathf.Min(3,PR.Motivation);
	
	if(Goods[0] != -1) PR.ShopItem3[Goods[0]] = !Dice.Roll(2,main.MainSoldOut);
	if(Goods[1] != -1)  PR.ShopItem3[Goods[1]] = !Dice.Roll(2,sub.SubSoldOut);
	
	for(var i=0;i<2;i++){
		P.SceneSub[i] = Goods[i];
		// Records the roll that cleared the item's ShopItem3 flag; an empty slot always gives
		// false.
		if(Goods[i] != -1) PR.WorkFlg[i] = !PR.ShopItem3[Goods[i]];
		else PR.WorkFlg[i] = false;
	}
	
	// A 20% chance to set the third flag and raise BaseTalk.
	PR.WorkFlg[2] = Random.value < 0.2f;
	if(PR.WorkFlg[2]) PR.BaseTalk += 0.5f;
	
	PR.DeadText = "真夜中まで働いて " + ((int)gain).ToString() + " のＺＰを稼いだ。" ;
	
	JsDataManager.SaveScene(P);
	JsDataManager.SaveSceneR(PR);
	
	var Sou = GameObject.FindWithTag("SoundCt");
	StartCoroutine_Auto(Sou.GetComponent<SoundCtrl>().BGMplay(null,true,2f,false,false,false));
	
	GameObject obj = Instantiate(Resources.Load("UI/ImgContainer")) as GameObject;
	var js2 = obj.GetComponent<ImgContainer>();
	js2.Set(new Sprite[]{GoodsImg[0].sprite,GoodsImg[1].sprite});
	
	obj = Instantiate(Resources.Load("Effect/Work"))as GameObject;
	var js = obj.GetComponent<WorkEffect>();
	StartCoroutine_Auto(js.Run(3.0f));
	


	
	// Waits slightly past the effect's 3-second run before calling Out.
	yield return new WaitForSeconds(3.1f);

	js.Out(0.6f);

}

public void Back(){
	SceneManager.LoadScene("R_Room");
}

public void Draw(){
	// Shows only entries whose ShopItem3 flag is set, taking names from List at the same index.
	for(var a=0;a<GinList.Length;a++) if(PR.ShopItem3[a]){
		GinList[a].localScale = Vector3.one;
		GinList[a].GetComponent<Text>().text = List[a].Name;
	}
}

public void MagicGoodsChosen(int i){

Debug.Log("C:" + i);

// Picking the item already in the current slot only switches slots. With Goods {3,-1} and now 1,
// picking 3 moves it: slot 0 becomes -1, slot 1 becomes 3, now becomes 0.
if(i == Goods[now]) now = 1 - now;
else{
	if(i == Goods[1 - now]){
		Goods[1 - now] = Goods[now];
		NameSet(1 - now);
	}
	
	Goods[now] = i;
	NameSet(now);
	
	now = 1 - now;
	ButT[0].text = ButStr[1];
}

}

public void NameSet(int n){

	if(Goods[n] != -1){
		// Parents the slot's marker under the chosen entry so it sits beside that entry.
		GselectRect[n].SetParent(GinList[Goods[n]],false);
		GselectRect[n].anchoredPosition = new Vector3(12,0,0);
		
		Gtex[n].text = List[Goods[n]].Name;
		
		SetImg(n,true);
	}
	else{
		GselectRect[n].anchoredPosition = new Vector3(400,0,0);
		Gtex[n].text = string.Empty;
		SetImg(n,false);
	}


}

public void SetImg(int n,bool on){
	Color col = GoodsImg[n].color;
	// Alpha is reset to 0 before FIO.Img runs for 0.4 seconds.
	col.a = 0;
	GoodsImg[n].color = col;
	
	if(on){
		GoodsImg[n].sprite = MGL.Id[Goods[n]].img;
		GoodsImg[n].SetNativeSize();
		StartCoroutine(FIO.Img(GoodsImg[n],true,0.4f));
	}

	else GoodsImg[n].sprite = null;
}

public void PanelDrag(){
	// Scrolling is stopped while the work button is disabled.
	if(!But[0].interactable) Scroll.Stop();
	else StartCoroutine_Auto(Scroll.Drag());
}

public void SetButton(int i,bool on){
	But[i].interactable = on;
	if(on) ButT[i].color = Color.white;
	else ButT[i].color = Color.gray;
}

}
