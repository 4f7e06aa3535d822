/*
 * Polls a UI Text each frame as an inbox: nonempty text is cleared and logged, and "bought:<n>"
 * passes n to Kauzou.RMT, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CS2JS : MonoBehaviour
{
 public Text messageBox;
 private R_KauzouSubMG Kauzou;


 public virtual void Start()
 {
  messageBox = GetComponent<Text>();
 }

 public virtual void Init(R_KauzouSubMG js )
 {
  Kauzou = js;
 }

 public virtual void Update()
 {
  var str = messageBox.text;
  if(str == string.Empty) return;
  messageBox.text = string.Empty;
  Debug.Log ("CS2JS message:"+str);
  if(str.IndexOf("bought:") == 0)
  {
   var id = int.Parse(str.Substring (7));
   Kauzou.RMT (id);
  }
 }
}
