/*
 * Spawns the UI/WhiteOut prefab under the EffectLayer object and positions it. It passes on the
 * wait and fade-in times, places the overlay behind or in front of its siblings, then starts it
 * with outTime.
 */
using UnityEngine;

public class F_WhiteOut : MonoBehaviour {

	public float outTime;
	public float wait;
	public float inTime;
	public bool front;
	public Vector3 objPosition;
	
	public void Start(){
		DontDestroyOnLoad(gameObject);
	}

	public void Effect(int val) {
		RectTransform Wh = (Instantiate(
			Resources.Load("UI/WhiteOut")
			) as GameObject).GetComponent<RectTransform>();
		Wh.SetParent(GameObject.FindWithTag("EffectLayer").transform, false);
		Wh.anchoredPosition = objPosition;
		WhiteOut WO = Wh.GetComponent<WhiteOut>();
		WO.wait = wait;
		WO.inTime = inTime;
		if(!front) Wh.SetAsFirstSibling();
		else Wh.SetAsLastSibling();
		WO.Run(outTime);
	}
	
	public void Main() {}
}
