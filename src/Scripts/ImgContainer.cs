/*
 * Holds a sprite array that survives scene loads; Set replaces it.
 */
using UnityEngine;
[System.Serializable]
public class ImgContainer : MonoBehaviour {
	public Sprite[] sps;

	public virtual void Start() {
		DontDestroyOnLoad(gameObject);
	}
	public virtual void Set(Sprite[] sp){
		sps=sp;
	}
}
