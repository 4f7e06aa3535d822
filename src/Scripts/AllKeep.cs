/*
 * A shared word table read by index; entry 0 is empty.
 */
using UnityEngine;

//キープワード（番号で呼ぶ、0はなし）
public static class AllKeep
{
 [System.NonSerialized]
 public static string[] Word = new string[] {"","夢","星","約束","秘密","鍵","猫","雨","手紙","声","明日","海","記憶"};
}
