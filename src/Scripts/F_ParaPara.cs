/*
 * When Run is called, hands one layer's per-frame sprites, colors, positions and scales to
 * GraphicCtrl.ParaPara, running it as a coroutine on this object.
 */
using UnityEngine;

public class F_ParaPara : MonoBehaviour {

	public int ly;
	public Sprite[] imgs;
	public Color[] colors;
	public Vector3[] pos;
	public float[] scale;
	public float interval;
	
	public void Start () {}

	public void Run () {
		GraphicCtrl GrCt = GameObject.FindWithTag("GraphCt").GetComponent<GraphicCtrl>();
		StartCoroutine(GrCt.ParaPara(ly, imgs, colors, pos, scale, interval));
	}

	public void Main() {}
}
