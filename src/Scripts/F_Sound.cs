/*
 * Plays source through the SoundCtrl tagged SoundCt, either as BGM via a coroutine with crossfade,
 * fade, loop and suspend options, or as a sound effect at volume.
 */
using UnityEngine;

public class F_Sound : MonoBehaviour {

	public bool BGM;
	public float volume;
	public AudioClip source;
	public bool crossfade;
	public float fadetime;
	public bool loop;
    public bool suspend;

    public void Effect () {
		SoundCtrl SoCt = GameObject.FindWithTag("SoundCt").GetComponent<SoundCtrl>();
		if(BGM) StartCoroutine(SoCt.BGMplay(source, crossfade, fadetime, loop, suspend, false));
		else SoCt.SEplay(source, volume);
	}

	public void Main() {}

}
