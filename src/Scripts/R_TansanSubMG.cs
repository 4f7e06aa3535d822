/*
 * Runs the drink sub-panel spawned by R_TableMG, showing PR.ShopItem1 stock for three items; the
 * first press selects an item and a second press of the same item consumes it, then hands control
 * back to TansanDrink and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class R_TansanSubMG : MonoBehaviour {
    //探散サブのScriptだにゃん

    public JsPlayerR PR;

    public Image[] Img;
    public Text[] Rest;
    public RectTransform select;
    public int choice;
    public bool drinking;

    public void Start() {
        // Takes PR from the table manager, whose SubCancel saves the changes made here.
        PR = GameObject.FindWithTag("MG").GetComponent<R_TableMG>().PR;
        choice = -1;
        DrawRest();
    }

    public void DrawRest() {
        for (int i = 0; i < 3; i++) Rest[i].text = "x "+PR.ShopItem1[i];
    }

    public void Cancel() {
        if (drinking) return;
        Destroy(this.gameObject, 0.15f);
    }

    public void Chosen(int i) {
        // Ignores presses while drinking or when the item is out of stock.
        if (drinking || PR.ShopItem1[i] == 0) return;
        if (i != choice) {
            choice = i;
            select.SetParent(Img[i].transform, false);
            select.anchoredPosition = new Vector3(0, 0, 0);
        } else {
            drinking = true;
            // Motivation gain per item: 5, 10 and 20 for items 0, 1 and 2.
            int[] a = new int[3] { 5, 10, 20 };
            PR.Motivation += a[choice];
            PR.ShopItem1[choice]--;
            StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().TansanDrink());
            Destroy(this.gameObject, 1);
        }
    }

}
