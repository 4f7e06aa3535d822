/*
 * Keeps a heart UI in step with the player's four emotion damage values. Start caches EmoWall
 * objects and starts Run, which every 0.8 seconds, while panelR is active, trims or adds tagged
 * effect objects toward PL.P.EmotionDmg and switches to one enlarged effect once damage exceeds
 * capacity. HeartTouch either starts SEN.E's skip, shows up to three kept words through Recall1
 * and Recall2, or sends Tap to every effect. The recall flags block a new recall until each text
 * has faded out.
 */
#pragma warning disable 219, 109
using System.Collections;
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityEngine.UI;
using System.Collections.Generic;
public class EmotionCtrl : MonoBehaviour
{
	public PlayerCtrl PL;
	public UnityEngine.Transform tra;
	public UnityEngine.UI.Image img;
	public SentenceCtrl SEN;
	public UnityEngine.RectTransform panelR;
	public UnityEngine.UI.Text[] Recall;
	/// <summary>
	/// One flag per Recall text, true from Recall1 until that text finishes fading out.
	/// </summary>
	public bool[] recall;
	public UnityEngine.Color[] recallColor;
	public UnityEngine.Vector3 homePos;
	public bool a = false;
	public Abutton A;
	public bool panel = false;
	public bool keep = false;
	public bool drama = false;
	/// <summary>
	/// One flag per emotion, true while that emotion is in the overflow state shown by a single
	/// enlarged effect.
	/// </summary>
	public bool[] flow;
	GameObject[] emowall = null;
	public virtual void Start()
	{
		homePos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2,0));
		emowall = GameObject.FindGameObjectsWithTag("EmoWall");
		StartCoroutine_Auto(Run());
	}

	/// <summary>
	/// Aset(true) keeps looping until a later Aset(false) clears a; after a further 0.3 seconds it
	/// eases the rotation back upright unless a turns true again.
	/// </summary>
	public virtual System.Collections.IEnumerator Aset( bool on)
	{
		a = on;
		if(on)
		{
			img.color = new Color(1,1,1,0.5f);
			Vector3 direction = default(Vector3);
			while(a)
			{
				// While a touch is active on A or the mouse is held, tra points from homePos
				// toward A's first rect; otherwise it snaps upright.
				if(((UnityEngine.Input.touchCount != 0) && (A.state != Astate.off)) || UnityEngine.Input.GetMouseButton(0))
				{
					direction = A.Grect[0].position;
					direction.z = homePos.z;
					Vector3 diff = (direction - homePos).normalized;
					tra.rotation = Quaternion.FromToRotation(Vector3.up,diff);
				}
				else
				{
					tra.eulerAngles = Vector3.zero;
				}
				yield return null;
			}
			yield return new WaitForSeconds(0.3f);
			float t = 0;
			float z = tra.eulerAngles.z;
			float u = 0;
			// Angles above 180 ease up to just under 360 instead of back down through 180, so the
			// return takes the short way; for example, z = 300 eases to 359.99.
			if(!(z <= 180))
			{
				u = 359.99f;
			}
			while((!(t >= 1)) && (!a))
			{
				t += Time.deltaTime / 0.14f;
				Vector3 angles = tra.eulerAngles;
				angles.z = Mathf.Lerp(z,u,t);
				tra.eulerAngles = angles;
				yield return null;
			}
		}
		else
		{
			img.color = new Color(1,1,1,0.85f);
		}
	}

	IEnumerator Run()
	{
		yield return new WaitForSeconds(0.8f);
		recall = new bool[3];
		GameObject[] objs = null;
		GameObject obj = null;
		RectTransform tran = null;
		int[] EmoDmg = null;
		while(true)
		{
			yield return new WaitForSeconds(0.8f);
			if(!panelR.gameObject.activeSelf)
			{
			}
			else
			{
				EmoDmg = PL.P.EmotionDmg;
				for(int i = 0; i < 4; i++)
				{
					// An emotion is skipped only when damage exceeds capacity and the overflow
					// effect already exists.
					if((EmoDmg[i] <= PL.P.CapaEmotion[i]) || (!flow[i]))
					{
						if(i == 0)
						{
							objs = GameObject.FindGameObjectsWithTag("EMa");
						}
						else
						{
							if(i == 1)
							{
								objs = GameObject.FindGameObjectsWithTag("EMs");
							}
							else
							{
								if(i == 2)
								{
									objs = GameObject.FindGameObjectsWithTag("EMe");
								}
								else
								{
									if(i == 3)
									{
										objs = GameObject.FindGameObjectsWithTag("EMf");
									}
								}
							}
						}
						// Entering or leaving overflow clears every effect of that tag and flips
						// flow. For example, with capacity 3, damage 5 and flow false, all effects
						// are destroyed, flow turns true, and one effect five times larger is
						// spawned below.
						if((EmoDmg[i] > PL.P.CapaEmotion[i]) || (flow[i]))
						{
							System.Collections.IEnumerator d = objs.GetEnumerator();
							while(d.MoveNext())
							{
								object e = d.Current;
								if(!(e is UnityEngine.GameObject))
								{
									e = RuntimeServices.Coerce(e,typeof(UnityEngine.GameObject));
								}
								obj = (UnityEngine.GameObject)e;
								UnityEngine.Object.Destroy(obj);
							}
							flow[i] = !(flow[i]);
						}
						else
						{
							// Surplus effects are removed one per tick: the first is destroyed and
							// the next emotion is checked.
							if(objs.Length > PL.P.EmotionDmg[i])
							{
								UnityEngine.Object.Destroy(objs[0]);
								continue;
							}
						}
						// objs still holds the array found before any Destroy, so after an
						// overflow switch its old length decides whether to spawn.
						if(objs.Length < PL.P.EmotionDmg[i])
						{
							if(i == 0)
							{
								obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Effect/Anger")) as UnityEngine.GameObject;
								Debug.Log("Anger!!");
							}
							else
							{
								if(i == 1)
								{
									obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Effect/Sad")) as UnityEngine.GameObject;
								}
								else
								{
									if(i == 2)
									{
										obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Effect/Empty")) as UnityEngine.GameObject;
									}
									else
									{
										if(i == 3)
										{
											obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Effect/Fear")) as UnityEngine.GameObject;
										}
									}
								}
							}
							tran = obj.GetComponent<RectTransform>();
							tran.SetParent(this.transform,false);
							tran.localPosition = new Vector3(0,100,0);
							if(flow[i])
							{
								tran.localScale = tran.localScale * (5);
							}
							tran.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector3(UnityEngine.Random.Range(30,-30),UnityEngine.Random.Range(30,-30),0),ForceMode2D.Impulse);
							// At most one effect is spawned per tick across all four emotions.
							break;
						}
					}
				}
			}
		}
	}

	public virtual void HeartTouch()
	{
		Debug.Log("HeartTouch");
		if(PL.skip)
		{
			StartCoroutine_Auto(SEN.E.Skip());
		}
		else
		{
			// A new recall starts only when no recalled text is still showing.
			if(((!recall[0] && !recall[1]) && !recall[2]))
			{
				Debug.Log("Recall");
				int[] keepWord = SEN.keepWord;
				if(keepWord != null)
				{
					if(keepWord.Length != 0)
					{
						Debug.Log("KeepWord:true");
						PL.EmoResult(SEN.keepPara);
						// KeepWordTemp acts as a ring of 99 word slots, with slot 99 holding the
						// next write index; writing at 98 moves next to 99, which wraps to 0.
						int next = PL.P2.KeepWordTemp[99];
						for(int k = 0; k < recall.Length; k++)
						{
							if(k < keepWord.Length)
							{
								// A zero word id is not recorded and leaves that text as it was.
								if(keepWord[k] == 0)
								{
									continue;
								}
								Recall[k].color = recallColor[0];
								Recall[k].text = AllKeep.Word[keepWord[k]];
								PL.P2.KeepWordTemp[next++] = keepWord[k];
								if(next == 99)
								{
									next = 0;
								}
							}
							else
							{
								Recall[k].text = string.Empty;
							}
						}
						PL.P2.KeepWordTemp[99] = next;
						JsDataManager.SaveSceneSub(PL.P2);
						StartCoroutine_Auto(Recall1());
					}
					// keepWord and keepPara are cleared even when the array was empty, so each
					// kept set is handled once.
					SEN.keepWord = null;
					SEN.keepPara = 0;
				}
				else
				{
					Debug.Log("KeepWord:false");
					GameObject[] effects = null;
					GameObject effect = null;
					for(int k = 0; k < 4; k++)
					{
						if(k == 0)
						{
							effects = GameObject.FindGameObjectsWithTag("EMa");
						}
						else
						{
							if(k == 1)
							{
								effects = GameObject.FindGameObjectsWithTag("EMs");
							}
							else
							{
								if(k == 2)
								{
									effects = GameObject.FindGameObjectsWithTag("EMe");
								}
								else
								{
									if(k == 3)
									{
										effects = GameObject.FindGameObjectsWithTag("EMf");
									}
								}
							}
						}
						System.Collections.IEnumerator n = effects.GetEnumerator();
						while(n.MoveNext())
						{
							object t = n.Current;
							if(!(t is UnityEngine.GameObject))
							{
								t = RuntimeServices.Coerce(t,typeof(UnityEngine.GameObject));
							}
							effect = (UnityEngine.GameObject)t;
							// With no kept words, a touch sends Tap to every effect object of the
							// four tags.
							effect.SendMessage("Tap");
						}
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator Recall1()
	{
		// All three flags are set before the staggered starts, so HeartTouch stays blocked until
		// every text has faded out.
		recall = new bool[]{true,true,true};
		StartCoroutine_Auto(Recall2(0,new bool[2]));
		yield return new WaitForSeconds(UnityEngine.Random.value + (0.5f));
		StartCoroutine_Auto(Recall2(1,new bool[2]));
		yield return new WaitForSeconds(UnityEngine.Random.value + (0.5f));
		StartCoroutine_Auto(Recall2(2,new bool[2]));
	}

	public virtual System.Collections.IEnumerator Recall2( int i, bool[] skip)
	{
		float t = 0;
		// skip[0] leaves out the fade-in and hold; skip[1] leaves out the fade-out and the
		// clearing of recall[i].
		if(!skip[0])
		{
			yield return StartCoroutine(FIO.Tex(Recall[i],true,(UnityEngine.Random.value/2) + (0.5f)));
			yield return new WaitForSeconds(UnityEngine.Random.value + (1));
		}
		if(!skip[1])
		{
			yield return StartCoroutine(FIO.Tex(Recall[i],false,(UnityEngine.Random.value/2) + (0.5f)));
			recall[i] = false;
		}
	}

	public virtual void Skip( bool on)
	{
		Debug.Log("Skip:" + on);
		Recall[1].text = "SKIP";
		Recall[1].color = recallColor[0];
		// Skip(true) fades SKIP in and leaves it shown; Skip(false) only fades it out and clears
		// recall[1].
		StartCoroutine_Auto(Recall2(1,new bool[]{!(on),on}));
	}

	public virtual void PanelScale( bool IN, float sec)
	{
		// Repeated requests for the current state are ignored, so only real changes start a scale
		// coroutine.
		if(panel == IN)
		{
			return;
		}
		Debug.Log("FIO/Scale");
		panel = IN;
		StartCoroutine(FIO.Scale(panelR,IN,sec,true));
	}

	public virtual System.Collections.IEnumerator HeartVanish()
	{
		yield return StartCoroutine(FIO.Img(img,false,0.9f));
		StartCoroutine(FIO.Img(img,true,0.2f));
	}

	public virtual void HeartBreak( bool on)
	{
		GameObject[] effects = null;
		foreach(GameObject ud in emowall)
		{
			// on hides the EmoWall objects; off shows them again and destroys every effect after a
			// random delay of up to one second.
			ud.SetActive(!(on));
		}
		if(!on)
		{
			for(int i = 0; i < 4; i++)
			{
				if(i == 0)
				{
					effects = GameObject.FindGameObjectsWithTag("EMa");
				}
				else
				{
					if(i == 1)
					{
						effects = GameObject.FindGameObjectsWithTag("EMs");
					}
					else
					{
						if(i == 2)
						{
							effects = GameObject.FindGameObjectsWithTag("EMe");
						}
						else
						{
							if(i == 3)
							{
								effects = GameObject.FindGameObjectsWithTag("EMf");
							}
						}
					}
				}
				foreach(UnityEngine.GameObject up in effects)
				{
					UnityEngine.Object.Destroy(up,UnityEngine.Random.value);
				}
			}
		}
	}

	public virtual void Main()
	{
	}

}
#pragma warning restore 219, 109
