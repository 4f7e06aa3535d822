/*
 * Static lookup tables read by index: per-layer limits and texts, four parameter names per layer,
 * emotion states with their parameter factors, and button layout transforms. Each is a public
 * mutable array shared by every caller, so a write through any reference changes the value seen
 * everywhere. Parallel tables share one index order.
 */
using UnityEngine;

public static class AllLayerParameter
{
 /// <summary>
 /// MHP holds six entries, indices 0 to 5, while the other per-layer tables here hold seven.
 /// </summary>
 [System.NonSerialized]
 public static int[] MHP = new int[] {12,12,18,34,20,20};
 [System.NonSerialized]
 public static int[] CapaEmotion = new int[] {4,4,4,6,6,8,8};
 [System.NonSerialized]
 public static int[] CapaBelongings = new int[] {5,5,5,6,6,8,8};
 [System.NonSerialized]
 public static int[] DT = new int[] {24,216,230,150,20,180,100};
 /// <summary>
 /// Index order matches DT; layers 0 and 6 have zero in both DTupValue and DTupMax.
 /// </summary>
 [System.NonSerialized]
 public static int[] DTupValue = new int[] {0,16,24,10,10,10,0};
 [System.NonSerialized]
 public static int[] DTupMax = new int[] {0,450,600,600,120,320,0};
 [System.NonSerialized]
 public static string[] InStr = new string[] {"Ly 0_Dream where the most far and close",
  "Ly 1_Nobody eat the tapir's dream","Ly 2_Chameleon lost their original color",
  "Ly 3_Crowding for warmth, sheeps squashing the weak",
  "Ly 4_Many eyes of insects cannot see something","Ly 5_Getting denyed by Animal Instinct, we Dream again'n'again.",
  "So_What was your Dream, well ?"};
 //基礎能力名、4つ
 [System.NonSerialized]
 public static string[][] ParaName = new string[][] {new string[] {"自信","希望","勇気","自己開示"},new string[] {"主張","信じる心","度胸","ノリ"},
  new string[] {"左脳","依存","無謀","媚び"},new string[] {"意地","素直","勇気","空気読み"},new string[] {"絶望","世界への信頼","克己","心理学"},
  new string[] {"構って","クレクレ","破滅願望","フォロワー"},new string[] {"主体性","想像力","覚悟","自己表現"}};
}

public static class AllStatus
{
 //能力低下による状態異常・名称省略するとEmotion:""
 [System.NonSerialized]
 public static string[] Emotion = new string[] {"","激昂","悲嘆","パニック","孤独","パニック","パニック","感情停止","恐怖","パニック",
  "パニック","感情停止","パニック","感情停止","感情停止","いぇjきゎfじこ"};
 /// <summary>
 /// Sixteen rows of four factors, paired by index with Emotion's sixteen names; bit 3 of the row
 /// index turns factor 0 into 0.3, and bits 2, 1 and 0 zero factors 1, 2 and 3, e.g. row 9 (binary
 /// 1001) gives {0.3,1,1,0}.
 /// </summary>
 [System.NonSerialized]
 public static float[][] EmotionPara = new float[][] { new float[] {1,1,1,1},new float[] {1,1,1,0},new float[] {1,1,0,1},new float[] {1,1,0,0},
  new float[] {1,0,1,1},new float[] {1,0,1,0},new float[] {1,0,0,1},new float[] {1,0,0,0},new float[] {0.3f,1,1,1},new float[] {0.3f,1,1,0},new float[] {0.3f,1,0,1},new float[] {0.3f,1,0,0},
  new float[] {0.3f,0,1,1},new float[] {0.3f,0,1,0},new float[] {0.3f,0,0,1},new float[] {0.3f,0,0,0} };
}

/// <summary>
/// Pos, Angle and Scale each hold 30 entries read with the same index, so one button's position,
/// rotation and scale come from one slot.
/// </summary>
public static class ButTra
{
 //ボタン展開座標はここで
 [System.NonSerialized]
 public static Vector3[] Pos = new Vector3[] {Vector3.zero,Vector3.zero,new Vector3(0,-8,0),Vector3.zero,new Vector3(0,8,0),new Vector3(0,0,0),new Vector3(-12,0,0),
  new Vector3(-8,-16,0),new Vector3(20,0,0),new Vector3(-10,0,0),new Vector3(0,0,0),new Vector3(-32,-24,0),
  new Vector3(0,-10,0),new Vector3(32,-24,0),new Vector3(0,24,0),new Vector3(0,0,0),new Vector3(-20,0,0),new Vector3(8,-16,0),
  new Vector3(12,0,0),new Vector3(-10,0,0),new Vector3(0,0,0),new Vector3(-32,16,0),new Vector3(0,-20,0),
  new Vector3(32,16,0),new Vector3(0,6,0),Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero};
 [System.NonSerialized]
 public static float[] Angle = new float[] {0,0,0,0,0,0,0,60,0,-60,0,-60,0,60,0,0,0,-60,0,60,0,60,0,-60,0,0,0,0,0,0};
 [System.NonSerialized]
 public static float[] Scale = new float[] {1,0.65f,0.55f,0.65f,0.75f,0.5f,1.5f,0.8f,1,1,0.4f,0.9f,1.25f,0.9f,0.85f,0.5f,1,0.8f,1.5f,
  1,0.6f,0.85f,0.65f,0.85f,2,1,0.35f,0.35f,0.35f,0.35f};
}
