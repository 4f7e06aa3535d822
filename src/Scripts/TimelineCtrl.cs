/*
 * Holds one timeline step's image, background color, BGM and links to the next or skip step. On
 * Start it caches the child transforms, then logs an error if neither nextTL nor end is set and a
 * warning if img is missing.
 */
using UnityEngine;

public class TimelineCtrl : MonoBehaviour {

	public Sprite img;
	public Color bgcolor;
	public AudioClip bgm;
    public bool noLoop;
    public float volume;
    public Transform nextTL;
	public Transform skipTo;
	public bool end;
	public Transform[] state;

	public void Start () {
		state = GetComponentsInChildren<Transform>();
        //※ ダメ出ししかできない
		if (!nextTL && !end) 
            Debug.LogError( "No TL: [" + transform.root.gameObject.name + " ] > " + gameObject.name );
		if (!img) 
            Debug.LogWarning( "No Img: [" + transform.root.gameObject.name + " ] > " + gameObject.name );
    }

    public void Main() { }

}
