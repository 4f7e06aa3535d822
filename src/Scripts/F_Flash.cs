/*
 * On Effect, spawns the Effect/Flash prefab, copies the out, wait and in times and the colour to
 * it, and starts its Out coroutine here.
 */
using UnityEngine;

public class F_Flash : MonoBehaviour {
	public float outTime;
	public float wait;
	public float inTime;
	public Color color;

	public virtual void Effect () {
		GameObject obj = Instantiate (Resources.Load ("Effect/Flash")) as GameObject;
		Flash fla = obj.GetComponent<Flash> ();

		fla.outTime = outTime;
		fla.wait = wait;
		fla.inTime = inTime;
		fla.panel.color = color;

		StartCoroutine (fla.Out());
	}
	public virtual void Main(){
	}
}
