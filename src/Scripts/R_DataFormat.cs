using UnityEngine;

//装備品フォーマット
[System.Serializable]
public class Arm
{
 /// <summary>
 /// Unity serializes these public fields by name, so renaming one loses values already stored under
 /// the old name.
 /// </summary>
 public string __Name;
 /// <summary>
 /// The four values match the four names in each row of AllLayerParameter.ParaName.
 /// </summary>
 public int ExtraPara;//対象とする基礎パラメータ、0-3
 public int ExtraVal;//数値
 public int Break2D;//壊れやすさ、低いと壊れない
}

//荷物データフォーマット、フレンドとは別で役割が違う
[System.Serializable]
public class Baggage
{
 public int TL;//所持限度時刻
 public int Day;//時。。。
 public int Flg;//1を記録
 public BagFrom From;
 public int ItemId;//ItemIdに対応
}

//チャームフォーマット
[System.Serializable]
public class Charm
{
 public string Name;
 public int[] Para;//能力パラ
 public int[] ParaVal;//増減値
 public int Success2D;//成功率10d100
}

[System.Serializable]
//フォーマット
public class CHOobj
{
 public string[] PNstr;//0,右表示
 public float[] PNsec;//1表示時間
 public string[] PNrepeatStr;//1繰り返し
 public bool[] updown;//2-3上下
 public bool[] PNactive;//3-4あるかどうか
 
//自動追加向けフォーマット
 public virtual bool[] Aset(bool cen)
 {
  // Packs the centre flag with two active/updown pairs: op[1..2] from index 0 and op[3..4] from
  // index 1. PNactive and updown need at least two entries each, or this throws.
  bool[] op = new bool[5];
  op[0] = cen;
  op[1] = PNactive[0];
  op[2] = updown[0];
  op[3] = PNactive[1];
  op[4] = updown[1];
  return op;
 }
}

//メールフォーマット
[System.Serializable]
public class Email
{
 public string Title;//タイトル
 public int TL;//刻限
 public int Day;//時日
 public int ReceiveFlg;//受信用フラグ
 public int NegativeFlg;//戻le
 public int StandFlg;//立つ
 public From From;//送信者
 public string Body;//本文
 public string[] Reply;//リプライ(CHO呼び出しはアドレスのみで前後処理)
 public int ReplyableDay;//返信すると現在時刻が自動的に変化する場合
 public int[] ReplyChainTo;//返信したらメールを送ったり読んだりする
}

//敵フォーマット
[System.Serializable]
public class Enemy
{
 public string Name;//名前
 public int LV;//経験地用
 public int HP;//HP
 public int Str;//強さ
 public Sk_E[] UAtype;//攻撃方法
 public int UAp;//行動パターン
 public int[] UAval;//倍率
 public int NAp;//何度かに一回
 public int RAtype;//逃走耐性
 public int ExpDp;//DP経験値
 public string Img;//画像ファイル名
 public int Moya;//もやモンスターの場合のベース出現率
 //以下eval_txt使用
 public string[] UAtex;//使う場合は　UAtex[x] = "あいうえお%danka%";
 public string[] NAtex;//ノーマルテキスト
}

//飲食物フォーマット
[System.Serializable]
public class Food
{
 public string Name;//名前
 public int Type;//タイプ カレー1唐0　3頭4尻尾0
 public float Base;//基礎威力
 public int MatchSeasoning;//上の調味料で増える
 public string MatchDish;//ナベカレースープ、料理で増える
 public int Match2D;//調味料蓄積追加値
}

//フレンドフォーマット
[System.Serializable]
public class Friend
{
 public string Name;//名前
 public string[] Class;//クラス　htm呼び出して最後のやつを表示
 public int ClassChangeLV;//何LVでクラスが変わるか
 public float LVup;//レベルが1上がるのに掛かる時間(55)
 public int[] Str;//成長パラ0-3
 public float[] StrGrow;//1LVあたりの成長値
 public int[] Cover2D;//カバーが発生する確率を決める
 public int[] Cover;//カバー性能パラ
 public float[] CoverGrow;//1LVあたりの成長値
 public int HigherAction2D;//ヒガアク出現確率
 public int NormalAttack2D;//通常攻撃が発生する確率
 public int PinchAction;//HPが低い時に優先的に使う行動
 //SKill
 public Sk_P[] SkillType;//スキルのタイプ　0-5
 public int[] SkillVal;//スキルの値
 public string[] SkillText;//使った時の表示
 public string[] DeadText;//死亡しか残らない時
 public string[] AttackComment;//攻撃時のコメント
 public string[] CoverComment;//カバーした時のコメント
 public string[] WinComment;//気絶させた時のコメント
 public string[] LVupComment;//成長時のコメント
 public string[] HimaCommentF;//暇すぎるとき2種類　前半
 public string[] HimaCommentB;//後半
 public int ItemId;//アイテムで表示する場合
}

[System.Serializable]
public class Item
{
 public string Name;//名前
 public It_Ef EffectType;//タイプ
 public int EffectVal;//定数部
 public int DP;//DPの場合消費量
 public int EXP_M;//EXP工房から
 public int EXP_K;//EXP解雇から
 public string[] Caption;//説明欄
 /// <summary>
 /// Independent flags, so an item can be in the shop, in drops, in both or in neither.
 /// </summary>
 public bool shop;//ショップに表れる
 public bool drop;//ランダムドロップに表れる
}

//手紙フォーマット
[System.Serializable]
public class Letter
{
 public string To;//宛先
 public string[] Text;//文章
 public int checkflg;//editorで実行する
 public int standflg;//editorで実行する（前）
 public int AppearHead;//受信用フラグ
 public int AppearEnd;
 public int WritableHead;//書けるフラグ
 public int WritableEnd;//１が書けるだけではいかない
 public string PosiComment;//返信に入力
 public string NegaComment;//返信に入力
}

//魔女グッズフォーマット
[System.Serializable]
public class MagicGoods
{
 public string __Name;
 public float Base;//料金単位
 public float BonusBase;//ボーナスの増える度合い
 public float MainBonus;//本命値
 public float SubBonus;//対抗値
 public int MainSoldOut;
 public int SubSoldOut;
 public Sprite img;
}

//回数フォーマット
[System.Serializable]
public class PillowCard
{
 public string Name;
 public PCtype[] Type;
 public int[] Val;
}
