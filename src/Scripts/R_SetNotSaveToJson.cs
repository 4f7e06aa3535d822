/*
 * Holds one text-output entry's strings, timings, sounds and flags; NoChoice sets type, color and
 * auto mode and clears choice.
 */
using UnityEngine;

[System.Serializable]
//テキスト出力
public class SENobj
{
 public int sentType;
 public string[] tex;
 public float[] sec;
 public AudioClip[] SE;
 public int color;
 public bool auto;
 public int[] keepWord;
 public int keepPara;
 public bool choice;
 public virtual void NoChoice(int type,bool aut,int col)
 {
  choice = false;
  sentType = type;
  color = col;
  auto = aut;
 }
}
