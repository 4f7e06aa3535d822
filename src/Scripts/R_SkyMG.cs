/*
 * Drives a sky scene. On start it loads the saved slot data, starts background music, places the
 * camera and sun light at random, and picks a sky material and light by the local hour. A drag
 * moves the camera inside a box fixed around its start point, and Draw derives the camera's depth
 * and pitch from its height, so Start must set limit and Rlimit before Draw runs. Holding a touch
 * still for over a second loads the R_Room scene. The light effects run as coroutines that keep
 * changing L after Start returns.
 */
using UnityEngine;
using System;
using System.Collections;


[System.Serializable]
public class R_SkyMG : MonoBehaviour{
	
	public JsGlobalInfo G;
	public JsPlayer P;
	public JsPlayerR P2;

	public Light L;
	public Transform Cam;
	public MeshRenderer Sky;
	public Gradient skyGradation;
	public Material[] skyMat;

	/// <summary>
	/// limit[0] is the low corner and limit[1] the high corner of the drag box; only x and y are
	/// clamped, and limit[0].z is the base depth Draw adds to.
	/// </summary>
	public Vector3[] limit;
	/// <summary>
	/// Camera pitch at start, the base Draw adds to.
	/// </summary>
	public float Rlimit;

	public virtual void Start()
	{
		G = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(G.UsingSlot);
		P2 = JsDataManager.LoadPlayerR(G.UsingSlot);
		BGM ();

		Cam.localPosition = new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(100f, 180f), UnityEngine.Random.Range(-3f, -2f));
		Vector3 senti;
		Vector3 angles = Cam.eulerAngles;
		// Int arguments make Random.Range return a whole pitch from 65 to 74.
		angles.x = UnityEngine.Random.Range (65, 75);
		Cam.eulerAngles = angles;
		L.transform.Translate(new Vector3(0,0,1) * 80);
		L.transform.position += new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f));
		L.transform.SetParent(null);

		senti = Cam.localPosition;
		limit = new Vector3[2]{
			new Vector3 (senti.x - 1.5f, senti.y - 10, senti.z)
			,new Vector3 (senti.x + 1.5f, senti.y, senti.z + 1)
		};
		Rlimit = Cam.eulerAngles.x;

		// The camera starts at the top of its y range, so ydiff is 10 here and Draw adds 2.5 to z
		// and 4 degrees to pitch.
		Draw ();
		TimeCheck ();
		
		
		StartCoroutine(CTRL());
	}
	public virtual IEnumerator CTRL()
	{
		while(true){
			// Each press starts a new Scroll, and Scroll loops only while a touch exists.
			if(Input.GetMouseButtonDown(0))
				StartCoroutine (Scroll ());
			
			yield return null;
		}
	}
	public virtual IEnumerator Scroll()
	{
		
		Debug.Log ("Scroll");
		
		Vector3 lpos = Input.mousePosition;
		while (Input.touchCount >= 1) {
			yield return null;
			if (Input.touchCount == 0) break;

			if (Input.touches [0].phase == TouchPhase.Stationary) {
				float dtime = 0;
				while (Input.touchCount >= 1 && Input.touches[0].phase == TouchPhase.Stationary) {
					dtime += Time.deltaTime;
					yield return null;
					// A still first touch held for more than one second loads R_Room instead of
					// scrolling.
					if (dtime>1) {
						UnityEngine.SceneManagement.SceneManager.LoadScene ("R_Room");
						yield break;
					}
				}
			}

			float adjust;
			Vector3 pos;
			
			// One unit of x per 100 pixels of drag, and one unit of y per 30.
			adjust = Cam.localPosition.x + (Input.mousePosition.x - lpos.x) / 100;
			pos = Cam.localPosition;
			pos.x = adjust;
			Cam.localPosition = pos;
			adjust = Cam.localPosition.y + (Input.mousePosition.y - lpos.y) / 30;
			pos = Cam.localPosition;
			pos.y = adjust;
			Cam.localPosition = pos;
			
			lpos = Input.mousePosition;

			if (!(Cam.localPosition.x <= limit [1].x)){
				
				adjust = limit[1].x;
				pos = Cam.localPosition;
				pos.x = adjust;
				Cam.localPosition = pos;
			}
			
			if (!(Cam.localPosition.x >= limit [0].x)) {
			
				adjust = limit[0].x;
				pos = Cam.localPosition;
				pos.x = adjust;
				Cam.localPosition = pos;
			}
			
			if (!(Cam.localPosition.y <= limit [1].y)){
				
				adjust = limit[1].y;
				pos = Cam.localPosition;
				pos.y = adjust;
				Cam.localPosition = pos;
			}
			
			if (!(Cam.localPosition.y >= limit [0].y)) {
				
				adjust = limit[0].y;
				pos = Cam.localPosition;
				pos.y = adjust;
				Cam.localPosition = pos;
			}
			
			Draw ();	
		}
		Debug.Log ("ScrollEnd");
	}
	public virtual void Draw()
	{
		// After clamping, ydiff runs from 0 to 10, giving z offsets of 0 to 2.5 and pitch offsets
		// of 0 to 4 degrees.
		float ydiff = Cam.localPosition.y - limit [0].y;
		
		Vector3 pos;
		
		pos = Cam.localPosition;
		pos.z = limit [0].z + ydiff / 4;
		Cam.localPosition = pos;
		
		pos = Cam.eulerAngles;
		pos.x = Rlimit + ydiff / 2.5f;
		Cam.eulerAngles = pos;
	}
	
	
	public virtual void TimeCheck()
	{
		DateTime date = DateTime.Now;
		int hour = date.Hour;
		int CaseIndex;
		// DateTime.Hour runs 0 to 23, so case 2 covers 19 to 23 and case 4 covers 0 to 4.
		if (hour >= 7 && hour <= 16)		CaseIndex = 0;
		else if (hour >= 17 && hour <= 18)	CaseIndex = 1;
		else if (hour >= 19 && hour <= 24)	CaseIndex = 2;
		else if (hour >= 5 && hour <= 6)	CaseIndex = 3;
		else								CaseIndex = 4;
		
		Debug.Log ((("" + hour) + ":") + CaseIndex);
		
		if (CaseIndex % 2 == 0) {
			Sky.material = skyMat [0];
			
			if (CaseIndex == 0) {
				StartCoroutine (Flash ()); 
			} else {
				L.intensity = UnityEngine.Random.value / 5 + 0.5f;

			}
		} else {
			Sky.material = skyMat [1];
			// Case 1 passes 0 and case 3 passes 1 as dawn; hour % 2 is 1 in the first hour of each
			// two-hour window and 0 in the second.
			StartCoroutine (Gradation (CaseIndex / 2, hour % 2));
		}
	}
	
	public virtual IEnumerator Flash()
	{
		float flash;
	  	flash = 0.0f;
		float t = 1;
		
		while (t > 0) {
			t -= Time.deltaTime / 1.5f;
			// t falls from 1 to 0 over 1.5 seconds, so intensity drops from 8 to 0.8 along t
			// squared.
			L.intensity = Mathf.Lerp (0.8f, 8.0f, t * t);
			yield return null;
		}
		while (true) {
			yield return new WaitForSeconds(UnityEngine.Random.value + 0.2f);
			// flash starts at 0, so the first check resets it into 0.7 to 0.9; after that each
			// step drifts by -0.0105 to 0.0095 until it leaves 0.7 to 0.95.
			flash += UnityEngine.Random.value * 0.02f - 0.0105f;
			if (flash < 0.7f || flash > 0.95f) flash = UnityEngine.Random.value / 5 + 0.7f;
			L.intensity = flash;
		}
	}

	public virtual IEnumerator Gradation(int dawn, int hour)
	{
		
		DateTime date = DateTime.Now;
		float min = date.Minute;

		// Seconds left in the two-hour window: at 17:00 rest is 12*600 = 7200, and at 18:30 it is
		// (6-3)*600 = 1800.
		float rest = (12-((1 - hour)*6 + min/10))*600;
		float u;
	  	u = 0.0f;
		float t = 0.0f;

		while (t < 1) {
			t += Time.deltaTime / rest;
			u = t;
			// u runs from 1 to 0 when dawn is 0 and from 0 to 1 otherwise, while intensity rises
			// from 0.8 to 1.05 either way.
			if (dawn == 0) u = 1 - t;
			
			L.intensity = 0.8f + t / 4;
						
			L.color = skyGradation.Evaluate(u);
			Debug.Log (u);
			yield return null;
		}
	}

	public virtual void BGM(){
		GameObject Snd = GameObject.FindWithTag ("SoundCt");
		SoundCtrl SndC = Snd.GetComponent<SoundCtrl> ();
		
		// The music coroutine is started on this component, so it stops if this component is
		// destroyed.
		StartCoroutine(SndC.BGMplay (null, false, .7f, true, false, true));
	}
}
