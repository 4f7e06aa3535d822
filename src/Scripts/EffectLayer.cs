/*
 * Keeps this object's top root alive across scene loads.
 */
using UnityEngine;

// エフェクトのルートをシーンをまたいで残す
public class EffectLayer : MonoBehaviour {
	public virtual void Awake() {
		DontDestroyOnLoad(transform.root.gameObject);
	}
}
