/*
 * Holds the shop items and numbers each within its category. A bag id packs category*10+index.
 */
using UnityEngine;

[System.Serializable]
//現実界ショップアイテムリスト
public class ShopItemList : MonoBehaviour
{
 public ShopItem[] Id;
 public int[] PCT;//カードのIDからShopItem2の番号
 public string[] Comment;//0-2日数で変わる、3いつも
 public string[] PriceTypeT;//Money順の単位

 //カテゴリ内の番号をIdに振る
 public virtual void InitId()
 {
  // There is one counter per category, so categories A, B, A get Ids 0, 0, 1.
  int[] n = new int[System.Enum.GetValues(typeof(BagCat)).Length];
  for(var i = 0;i < Id.Length;i++)
   Id[i].Id = n[(int)Id[i].Category]++;
 }

 //shopOnly:値段のついている（売っている）ものだけ
 public virtual ShopItem[] GetCategory(BagCat cat, bool shopOnly)
 {
  var list = new System.Collections.Generic.List<ShopItem>();
  for(var i = 0;i < Id.Length;i++)
   if(Id[i].Category == cat && (!shopOnly || Id[i].Price > 0))list.Add(Id[i]);
  return list.ToArray();
 }

 public virtual ShopItem GetItem(int cat, int i)
 {
  return GetCategory((BagCat)cat, false)[i];
 }

 //荷物ID（BaggageFlgの番号）＝カテゴリ*10+カテゴリ内番号
 public virtual int[] DevideCategoryId(int id)
 {
  // Id 23 gives category 2, index 3. The round trip with RevertItemId holds only for indexes below
  // 10.
  return new int[] {id/10, id%10};
 }

 public virtual int RevertItemId(ShopItem item)
 {
  return (int)item.Category*10+item.Id;
 }
}
