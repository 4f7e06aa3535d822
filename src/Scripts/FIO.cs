/*
 * Coroutines that change a UI element once per frame, advancing t by deltaTime/sec until it
 * reaches 1; a sec of zero or less finishes in one frame. Img and Tex both run Fade, which works
 * on any Graphic.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// フェードイン・アウト（in=trueで現れる、falseで消える）
public static class FIO
{
	public static IEnumerator Img(Image img, bool IN, float sec)
	{
		return Fade(img, IN, sec);
	}

	public static IEnumerator Tex(Text tex, bool IN, float sec)
	{
		return Fade(tex, IN, sec);
	}

	static IEnumerator Fade(Graphic g, bool IN, float sec)
	{
		Color c = g.color;
		// Fading in always starts from alpha 0; fading out starts from the current alpha.
		float from = IN ? 0 : c.a;
		float to = IN ? 1 : 0;
		float t = 0;
		while(t < 1)
		{
			t += (sec > 0) ? Time.deltaTime / sec : 1;
			g.color = new Color(c.r, c.g, c.b, Mathf.Lerp(from, to, t));
			yield return null;
		}
	}

	// 一瞬光って元の色に戻る
	public static IEnumerator Shine(Text tex, float sec)
	{
		Color c = tex.color;
		float t = 0;
		while(t < 1)
		{
			t += (sec > 0) ? Time.deltaTime / sec : 1;
			tex.color = Color.Lerp(Color.white, c, t);
			yield return null;
		}
	}

	// 拡大して現れる・縮小して消える（sq=trueで二乗の動き）
	public static IEnumerator Scale(RectTransform rec, bool IN, float sec, bool sq)
	{
		float t = 0;
		while(t < 1)
		{
			t += (sec > 0) ? Time.deltaTime / sec : 1;
			// Clamps the last step's overshoot, so a t of 1.03 still gives exactly 1 before
			// squaring or inverting.
			float s = Mathf.Min(t, 1);
			if(sq) s = s * s;
			if(!IN) s = 1 - s;
			rec.localScale = new Vector3(s, s, 1);
			yield return null;
		}
	}
}
