/*
 * Plays background music on two AudioSources, crossfading between them, and plays sound effects on
 * a third. GetBGM loads a clip by index from the Name table, and BGMplay switches, pauses or
 * suspends sources while tracking the active index in now and the suspension count in suspend.
 * Resume later unpauses the source that now points at. Each started clip's two-digit prefix is
 * recorded in the global info loaded in Start, so Start must run before BGMplay is given a clip.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SoundCtrl : MonoBehaviour
{
	/// <summary>
	/// Index 0 is empty so GetBGM yields null for it; the two leading digits of the other entries
	/// become the track id in BGMplay.
	/// </summary>
	public SoundCtrl() => Name = new string[]
	{
		string.Empty,
		"01As Float",
		"02Les Hypnonautes",
		"03A Fairy In The Attic",
		"04Non-Local Girl",
		"05Latency Attack",
		"06Rewinding Road",
		"07Random Access Memory",
		"08An'Count Some",
		"09Profile No Eyes On",
		"10A Transparent Decoy",
		"11Stand Standard",
		"12",
		"13Squall Dance With Umbrella",
		"14Raindrops One-Two",
		"15",
		"16f3_",
		"17Decremental Mentality",
		"18Cloudy-Side Up",
		"19Jimu_no_Betty"
	};

	public virtual void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			StartCoroutine(PauseCheck());
		}
		G = JsDataManager.LoadGlobalInfo();
	}

	public virtual IEnumerator PauseCheck()
	{
		for (;;)
		{
			if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Home))
			{
				Application.Quit();
			}
			yield return null;
		}
	}

	public virtual IEnumerator BGMplay(AudioClip clip, bool fade, float fadetime, bool loop, bool sus = false, bool ignoreClip = false)
	{
		// A clip already on the active source, or on the other source while more than one
		// suspension is pending, only has its loop flag and volume updated.
		if (BGM[now].clip == clip || (BGM[1 - now].clip == clip && suspend > 1))
		{
			UnityEngine.Debug.Log("BGM Stay");
			BGM[now].loop = loop;
			BGM[now].volume = fadetime;
			yield break;
		}
		// The idle source (1 - now) takes the new clip, unless ignoreClip makes the active source
		// take it.
		var target = 1 - now;
		if (ignoreClip)
		{
			target = now;
		}
		if (BGM[target].clip != null)
		{
			UnityEngine.Debug.Log("now:" + BGM[target].clip.name);
		}
		BGM[target].clip = clip;
		BGM[target].loop = loop;
		if (clip)
		{
			BGM[target].Play();
		}
		if (fade)
		{
			float t = default;
			
			// With fadetime 2 at 60 fps, t grows by about 0.0083 per frame, so the swap takes
			// about 120 frames.
			while (t < 1)
			{
				t += Time.deltaTime / fadetime;
				BGM[target].volume = t;
				BGM[1 - target].volume = 1 - t;
				yield return null;
			}
			// The last step can push t past 1, so the old source is set to silence explicitly.
			BGM[1 - target].volume = 0;
		}
		else
		{
			BGM[target].volume = fadetime;
		}
		int switch_on = suspend;
		// With no suspension the old source stops and the target becomes active. Otherwise now is
		// left unchanged, and on the first suspension the old source is paused so Resume can
		// unpause it.
		switch (switch_on)
		{
			case 0:
			{
				BGM[1 - target].Stop();
				now = target;
				if (sus)
				{
					suspend = 1;
				}
				break;
			}
			default:
			{
				if (switch_on == 1)
				{
					BGM[1 - target].Pause();
				}
				if (sus)
				{
					UnityEngine.Debug.LogError("2 suspend BGMs!");
				}
				suspend++;
				break;
			}
		}
		// For example, "05Latency Attack" gives id 5 and Title "Latency Attack". GotMusic is saved
		// only the first time that id is played.
		if (clip != null)
		{
			Title = clip.name;
			string idstr = Title.Substring(0, 2);
			id = int.Parse(idstr);
			Title = Title.Substring(2);
			if (G.GotMusic[id] is false)
			{
				G.GotMusic[id] = true;
				JsDataManager.SetGlobalInfo(G);
			}
		}
		yield break;
	}

	public virtual void SEplay(AudioClip ac, float vol)
	{
		SE.volume = vol;
		SE.clip = ac;
		SE.Play();
	}

	public virtual IEnumerator Resume(float fadetime, bool sus)
	{
		if (sus)
		{
			suspend = 1;
		}
		else
		{
			suspend = 0;
		}
		// The active source rises from silence while the other fades, and afterwards the other
		// source is stopped.
		if (fadetime != 0)
		{
			float t = default;
			BGM[now].volume = 0;
			BGM[now].UnPause();
			while (t < 1)
			{
				BGM[now].volume = t;
				BGM[1 - now].volume = 1 - t;
				t += Time.deltaTime / fadetime;
				yield return null;
			}
			BGM[1 - now].volume = 0;
		}
		else
		{
			BGM[now].UnPause();
		}
		BGM[1 - now].Stop();
		yield break;
	}

	public virtual void Stop()
	{
		UnityEngine.Debug.Log("BGMstop");
		BGM[0].Stop();
		BGM[1].Stop();
	}

	public virtual AudioClip GetBGM(int i)
	{
		UnityEngine.Debug.Log("GetBGM:" + i);
		AudioClip ac = null;
		// An index outside the 20-entry table throws.
		if (Name[i] != string.Empty)
		{
			ac = Resources.Load<AudioClip>("Sound/BGM/" + Name[i]);
		}
		else
		{
			ac = null;
		}
		return ac;
	}

	public virtual void Main()
	{
	}

	public string Title;

	private string[] Name;

	public int id;

	public int now;

	public AudioSource[] BGM;

	public AudioSource SE;

	public int suspend;

	public JsGlobalInfo G;
}
