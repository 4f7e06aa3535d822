/*
 * Run moves the icon under the EffectLayer-tagged object and shows it. Tap hands type and val to
 * FieldMG.Icon, run on FieldMG.
 */
using UnityEngine;

// フィールドに現れるアイコン（0:ドラマ 1:フレンド）タップでFieldMG.Iconへ
[System.Serializable]
public class Icon : MonoBehaviour
{
	public int type;
	public int val;

	public virtual void Run()
	{
		GameObject t = GameObject.FindWithTag("EffectLayer");
		if (t) transform.SetParent(t.transform, false);
		gameObject.SetActive(true);
	}

	public virtual void Tap()
	{
		FieldMG F = GameObject.FindWithTag("MG").GetComponent<FieldMG>();
		F.StartCoroutine(F.Icon(type, val));
	}
}
