using UnityEngine;

//調味料フォーマット
[System.Serializable]
public class Seasoning
{
 public string __Name;
 public string[] Taste;//味の説明
 public int Type;//タイプ 辛味か甘味か
 public float Bonus;//ボーナス
 public int Short2D;//品切れする確率(10d100)
 public int Success2D;//成功率(10d100)
}

[System.Serializable]
//ショップアイテム
public class ShopItem
{
 public string Name;//名前
 public BagCat Category;//どこのタブに置くか
 public int Id;//商品ID
 public int Price;//料金
 public Money PriceType;
 public string Caption;//説明
 /// <summary>
 /// JsonUtility writes Sprite and other asset references as instance IDs, which are not stable
 /// across sessions.
 /// </summary>
 public Sprite Img;//画像
}

[System.Serializable]
public class Skill
{
 public string _Name;//名前
 public Sk_P Effect;//タイプ
 public int Val_int;//整数系効果値
 public float Val_flo;//小数系効果値
 public int CostPara;
 public int Cost;
 public int Cooling;
 public int PerCostBottom;//下限(パーセント換算)
 public string UseText;
 public AudioClip SE;
}

//ボイスフォーマット
[System.Serializable]
public class Voice
{
 public string Name;//フォルダの名前部分
 public string __Comment;
 public int[] Para;//track0and5のパラメータ,トグル0、レンジ12
 public float[] Val;//track0and5のパラメータ,トグル0、レンジ12
 public int Turn;//getターンに繰り上がる
 public bool Good;//チェックで流れる(得度3-10均等分布なら8、繰り上がるので初期値false)
}
