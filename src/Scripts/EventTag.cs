/*
 * Plain data: a level number set on a drama root.
 */
using UnityEngine;

// ドラマのルートに付ける（ランダムドラマのレベル）
public class EventTag : MonoBehaviour {
	public int Lv;
}
