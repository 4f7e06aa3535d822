/*
 * Holds a timeline's image, colours, music and next link. Start lists its Transforms as states,
 * this one first.
 */
using UnityEngine;

// 現実界イベントのタイムライン
public class R_TimelineCtrl : MonoBehaviour {

	public Color backclr;
	public Sprite mainimg;
	public Color mainclr;
	public float mainscale;
	public AudioClip bgm;
	public bool bgmLoop;
	public float volume;
	public Transform nextTL;
	public Transform[] state;

	public void Start () {
		state = GetComponentsInChildren<Transform>();
	}

	public void Main() { }
}
