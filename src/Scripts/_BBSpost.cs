using UnityEngine;

[System.Serializable]
public class _BBSpost : MonoBehaviour{
	
	public _BBSpost() {
	}
}
