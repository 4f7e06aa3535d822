/*
 * Scene components that hold inspector-filled data tables, each an array named Id, plus the logic
 * that reads them. EnemyList and PClist check in Start that their parallel arrays line up, and
 * only log an error when they do not. ItemList.Init builds the shop and drop index lists, and its
 * lookups map skill and arm indices into the single Item table by offset. PClist.PillowCard
 * applies one card's effects to the player objects held by a PlayerCtrl.
 */
using UnityEngine;

[System.Serializable]
public class BaggageList : MonoBehaviour
{
 public string __Category0_4;
 public Baggage[] Id;
 public string[] FromT;//配列から文字列出力用、使用せず
 public BaggageList()
 {
  FromT = new string[] {"Kauzou.Ichiba","飛奈見 三千果","麻","母親","父親"};
 }
}

//チャームリスト
[System.Serializable]
public class CharmList : MonoBehaviour
{
 public Charm[] Id;
}

[System.Serializable]
//メールリスト
public class EmailList : MonoBehaviour
{
 public Email[] Id;
}

[System.Serializable]
//敵リスト
public class EnemyList : MonoBehaviour
{
 public Enemy[] Id;
 public string[] MoyaNameT;//モヤモンスターの色プレフックス
//UA補正と名前の分類
 public object[] ExpDpT = new object[] {new float[] {1.0f,1.0f},new float[] {1.1f,0.9f},new float[] {1.1f,1.3f},new float[] {1.3f,1.1f},new int[2],new float[] {1.5f,1.5f}};

//システム上矛盾のある構造を許さない
 public virtual void Start()
 {
  for(var a = 0;a < Id.Length;a++)
  {
   // Logs an error for each enemy with fewer UAtype than UAval entries; the data is left as is.
   if(Id[a].UAtype.Length < Id[a].UAval.Length)
   {
    Debug.LogError("UA Short!!:"+Id[a].Name);
   }
  }
 }
}

[System.Serializable]
//飲食物リストテキストはEventに挿入
public class FoodList : MonoBehaviour
{
 public Food[] Id;
 public int[] LvItems;//レベルアップ時に回収するアイテムIDリスト
 public Seasoning[] Seasonings;//Idとは分けた
}

[System.Serializable]
//フレンドリスト
public class FriendList : MonoBehaviour
{
 public Friend[] Id;
}

[System.Serializable]
//アイテムリスト
//スキル、装備品IDに対応
public class ItemList : MonoBehaviour
{
 public Item[] Id;//全てのアイテム フレンド スキル 装備品 魔女 手紙 2在庫
 public int friendSize;//fr/sk/ar以外の合計
 public int skillSize;
 public int armSize;
 public Skill[] SkillList;//スキル固有のデータ
 public Arm[] ArmList;//装備品固有、武器は維持時間と性能のバランスで決まるのでその数値
 public string[] SortText = new string[] {//ショップ用の文字列
 "わたし、夢の中で遊んでる場合なの？","てゆか夢だよね？これ。目を覚まさなきゃ。",
 "大丈夫！ だってこれ、夢だから！","夢の中でくらい勝手にさせてー。"};
 public int[] DropList;//ドロップIDリスト　こっから戦利品IDを選ぶ
 public int[] ShopList;//ショップIDリスト　こっからショップラインナップを決める

 /// <summary>
 /// Counts first, then fills, so ShopList and DropList are sized exactly and hold Item indices in
 /// ascending order; an item flagged both shop and drop lands in both, e.g. shop flags on items 2
 /// and 5 give ShopList {2,5}.
 /// </summary>
 public virtual void Init()
 {
  armSize = ArmList.Length;
  skillSize = SkillList.Length;
  int sh = 0;
  int dr = 0;
  for(var c = 0;c < Id.Length;c++)
  {
   if(Id[c].shop)sh++;
   if(Id[c].drop)dr++;
  }
  DropList = new int[dr];
  ShopList = new int[sh];
  sh = 0;
  dr = 0;
  for(var c = 0;c < Id.Length;c++)
  {
   if(Id[c].shop){ShopList[sh++] = c;}
   if(Id[c].drop){DropList[dr++] = c;}
  }
 }
//アイテムベースの汎用ID検索
 public virtual string GetArmName(int arm)
 {
  return Id[GetArmItemId(arm)].Name;
 }

 public virtual string GetSkillName(int sk)
 {
  return Id[GetSkillItemId(sk)].Name;
 }

 /// <summary>
 /// Id is laid out as friendSize entries, then skillSize skills, then arms: with friendSize 10 and
 /// skillSize 4, arm 2 is item 16; Init overwrites skillSize, so call Init first.
 /// </summary>
 public virtual int GetArmItemId(int arm)
 {
  return friendSize+skillSize+arm;
 }
 
 public virtual int GetSkillItemId(int skId)
 {
  return friendSize+skId;
 }

 /// <summary>
 /// Inverse of GetSkillItemId: item 12 with friendSize 10 gives SkillList[2], with no range check.
 /// </summary>
 public virtual Skill GetSkill(int it)
 {
  return SkillList[it-friendSize];
 }

 public virtual int GetSkillId(int it)
 {
  return it-friendSize;
 }
}


[System.Serializable]
//手紙リスト
public class LetterList : MonoBehaviour
{
 public Letter[] Id;
}

//エンカウント関係データ（マップ内エンカウントの定数項やエリアデータ）
[System.Serializable]
public class LyData : MonoBehaviour
{
 public int Ln;//現在のエリアID取得
 public int[] Walkable;//歩ける斜角指定
 public int BackGroundId;//背景画像
 public int EncounterType;//0:敵のみ,1:敵,2:敵,3:敵,4:敵
 //assetの参照ずれを防ぐための配列アドレッシー
 //③敵を出す側＝＞EnemyID,③敵ランダム＝＞EnemySeries
 public int[] D_Id;//ランダムIDが使われる先
 public int[] D_Happen;//使われる確率
 public GameObject[] R_List;//assetのランダムリスト
 public int[] R_Range;//出現確率
 public int[] E_Series;//エンカウント対象になるランダムリストの番号
 public int[] E_Id;//エンカウント対象になる敵のリストの番号
 public int[] E_Range;//出現確率
 public GameObject[] I_List;//フィールドに現れるのトゲとか
 public int[] I_Range;//出現確率
//以下ピクセル単位で指定	 
 public float[] EncountPX;//湧く側のdBps
 public float[] RandomPX;//ランダム要素の端っこを(x,X,y,Y)で指定
 public float[] IconPX;//配置する場合
}

[System.Serializable]
//魔女の薬物リスト
public class MagicGoodsList : MonoBehaviour
{
 public MagicGoods[] Id;
 /// <summary>
 /// Builds a new MagicGoods with fixed pricing defaults; __Name and img stay unset.
 /// </summary>
 public virtual MagicGoods NullItem(int main)
 {
  var m = new MagicGoods();
  m.Base = 1;
  m.BonusBase = 0.1f;
  m.MainBonus = 0.5f;
  m.SubBonus = 0.9f;
  m.MainSoldOut = 0;
  m.SubSoldOut = 0;
  return m;
 }
}

[System.Serializable]
//回数リスト
public class PClist : MonoBehaviour
{
 public PillowCard[] Id;
 private JsPlayer P;
 private JsPlayerSub P2;
 
 public virtual void Start()
 {
  for(var i = 0;i < Id.Length;i++)
  {
   if(Id[i].Type.Length != Id[i].Val.Length)
   {
    Debug.LogError("PC Effect Error!! "+i+": "+Id[i].Name);
   }
  }
 }
 
 public virtual void PillowCard(PlayerCtrl js)
 {
  P2 = js.P2;
  P = js.P;
  // P2.PillowCard chooses the card, and Type[j] pairs with Val[j], which Start checks.
  PillowCard pc = Id[P2.PillowCard];
  int w;
  for(var j = 0;j < pc.Type.Length;j++)
  {
   var v = pc.Val[j];
   var t = pc.Type[j];
   if(t == PCtype.scope)
   {
    // v is read as bits: odd v sets BattleScope, 4 to 7 set FieldScope 2, and 2 or 3 set
    // FieldScope 1, e.g. v=5 sets BattleScope and FieldScope 2.
    if(v%2 == 1)
     P2.BattleScope = true;
    if(v/4 == 1)
     P2.FieldScope = 2;
    else if(v/2 == 1)
     P2.FieldScope = 1;
   }else if(t == PCtype.item)
   {
    for(w = 0;w < v;w++)
     js.GetItem(RandomOne.Int(js.IL.DropList,true));
   }else if(t == PCtype.arm)
   {
    for(w = 0;w < v;w++)
    {
     // Random.Range with ints excludes the upper bound, so r runs from 0 to armSize-1 and c+r
     // equals GetArmItemId(r).
     var r = Random.Range(0,js.IL.armSize);
     var c = (js.IL.friendSize+js.IL.skillSize);
     js.GetItem(c+r);
    }
   }else if(t == PCtype.skill)
   {
    for(w = 0;w < v;w++)
    {
     var r2 = Random.Range(0,js.IL.skillSize);
     js.GetItem(js.IL.friendSize+r2);
    }
   }else if(t == PCtype.DP)
   {
    // Adds v plus a random offset from -5 to 9.
    w = Random.Range(-5,10);
    P.DP += (v+w);
   }else if(t == PCtype.MHP)
   {
    w = Random.Range(-2,3);
    P.MHP += (v+w);
   }else if(t == PCtype.dreamTime)
   {
    w = Random.Range(-8,15);
    P.DreamTime += (v+w);
   }else if(t == PCtype.letterBottle)
   {
   }else if(t == PCtype.capaBelonging)
   {
    P2.CapaBelongings += v;
   }else if(t == PCtype.capaEmotion)
   {
    // The ones digit picks the CapaEmotion slot and the rest is the amount, e.g. v=23 adds 2 to
    // slot 3.
    var i = new int[] {v%10,v/10};
    P.CapaEmotion[i[0]] += i[1];
   }
  }
 }
}
