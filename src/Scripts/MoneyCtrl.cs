/*
 * Shows or hides three displays and, when shown, reloads saved global and slot data to show two
 * money values and a date built from CalcDate.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class MoneyCtrl: MonoBehaviour {
	public JsGlobalInfo G;
	public JsPlayerR PR;
	public Text RM,ZP,DT;
	public GameObject rm,zp,dt;
	
	public virtual void Start(){}
	
	public virtual void Active(bool t) {
		rm.SetActive(t);
		zp.SetActive(t);
		dt.SetActive(t);
		if(t)Draw();
	}
	
	public virtual void Draw() {
		G= JsDataManager.LoadGlobalInfo();
		PR= JsDataManager.LoadPlayerR(G.UsingSlot);
		RM.text= G.RM.ToString();
		ZP.text= PR.Money.ToString();
		string[] dat= JsDataManager.CalcDate(PR.Day);
		DT.text= dat[0]+"/"+dat[1];
	}
}
