/*
 * Animates an Image fill toward a value divided by maxPoint and picks bar colors from the ratio of
 * a value to its maximum. Max must set maxPoint before Draw is called, and last carries the
 * previous value from one Draw call to the next.
 */
#pragma warning disable 109
using UnityEngine;
public class Bar : MonoBehaviour
{
	public UnityEngine.UI.Image rest;
	public UnityEngine.UI.Image max;
	public float maxPoint;
	public float last;
	public UnityEngine.Color[] col;
	public int pinch = 0;
	public virtual void Start()
	{
	}

	public virtual void Max( float m)
	{
		maxPoint = m;
	}

	public virtual System.Collections.IEnumerator Draw( float n)
	{
		n = Mathf.Max(n,0);
		if(n == last)
		{
			yield break;
		}
		if(last == -1)
		{
			last = n;
		}
		float t = 0;
		float ox = last / maxPoint;
		float tx = n / maxPoint;
		// Duration grows with the size of the change: a drop from 100 to 50 takes 50/100 + 0.2 =
		// 0.7 seconds.
		float d = ((Mathf.Abs(n - last) / 100) + 0.2f);
		while(t < 1)
		{
			t += Time.deltaTime / d;
			rest.fillAmount = Mathf.Lerp(ox,tx,t);
			yield return null;
		}
		last = n;
	}

	public virtual void Pinch( int pi)
	{
		// col needs six entries: indices 0 to 2 color the fill and 3 to 5 color the frame.
		rest.color = col[pi];
		max.color = col[pi + 3];
	}

	public virtual int ChangeColor( float re, float ma)
	{
		float a = re / ma;
		int b = default(int);
		if(!(a >= 0.25f))
		{
			pinch = 2;
		}
		else
		{
			if(!(a >= 0.4f))
			{
				pinch = 1;
			}
			else
			{
				pinch = 0;
			}
		}
		Pinch(pinch);
		return pinch;
	}

	public virtual void LerpColor( float re, float ma)
	{
		float a = re / ma;
		float b = 0.5f + (a / 2);
		UnityEngine.Color c = rest.color;
		c.a = b;
		rest.color = c;
	}

	public virtual void Main()
	{
	}

}
#pragma warning restore 109
