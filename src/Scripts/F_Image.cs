/*
 * Shows a sprite on one layer through the GraphicCtrl found by the "GraphCt" tag, either at once
 * or with a timed fade in and out; Start must run before Effect so that controller is cached.
 */
using UnityEngine;
using System.Collections;

public class F_Image : MonoBehaviour {
	
	GraphicCtrl GrCt;
    public Sprite img;
	public Color color;
	public int ly;
	public Vector3 position;
	public float scale;
	public float[] lerpTime;
	public bool[] fadeIO;

    public void Start () {
		GrCt = GameObject.FindWithTag("GraphCt").GetComponent<GraphicCtrl>();
    }

	public IEnumerator Effect(){
		bool flg = (lerpTime.Length != 0);
		if (flg){
			if (fadeIO[0]){
				GrCt.Set(img, new Color(0, 0, 0, 0), ly, position, scale);
				StartCoroutine(GrCt.Lerp(color, ly, lerpTime[0]));
				// lerpTime holds fade-in, hold and fade-out times, so {1, 2, 0.5} fades in over 1
				// s and starts the 0.5 s fade-out at 3 s.
				yield return new WaitForSeconds(lerpTime[0] + lerpTime[1]);
			}
			if (fadeIO[1]) StartCoroutine(GrCt.Lerp(new Color(0, 0, 0, 0), ly, lerpTime[2]));
		} else GrCt.Set(img, color, ly, position, scale);
    }

	public void Main() {}
}
