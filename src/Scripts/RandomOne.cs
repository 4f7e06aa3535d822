/*
 * Random helpers built on UnityEngine.Random.Range, whose integer upper bound is exclusive. They
 * pick an element or index from an array, draw distinct numbers from a range, and roll six-sided
 * dice.
 */
using UnityEngine;

// リストからランダムに一つ
public static class RandomOne
{
	public static string Str(string[] list)
	{
		return list[StrIndex(list)];
	}

	public static int StrIndex(string[] list)
	{
		return Random.Range(0, list.Length);
	}

	public static int Int(int[] list)
	{
		return Int(list, true);
	}

	// value=trueで要素、falseで番号
	public static int Int(int[] list, bool value)
	{
		int i = Random.Range(0, list.Length);
		return value ? list[i] : i;
	}

	// 0〜range-1から重ならずにn個
	public static int[] Ints(int n, int range)
	{
		n = Mathf.Min(n, range);
		int[] all = new int[range];
		for(var i = 0; i < range; i++) all[i] = i;
		// This is a partial Fisher–Yates shuffle: slot i swaps with a random slot at or after it.
		// For example, n = 2 and range = 5 give two distinct values in 0–4, and n is capped at
		// range.
		for(var i = 0; i < n; i++)
		{
			int j = Random.Range(i, range);
			int tmp = all[i]; all[i] = all[j]; all[j] = tmp;
		}
		int[] ret = new int[n];
		System.Array.Copy(all, ret, n);
		return ret;
	}
}

// ６面ダイス
public static class Dice
{
	// n個振った出目の合計
	public static int Deme(int n)
	{
		int sum = 0;
		for(var i = 0; i < n; i++) sum += Random.Range(1, 7);
		return sum;
	}

	// 出目の合計がborder以下なら成功
	public static bool Roll(int n, int border)
	{
		return Deme(n) <= border;
	}
}
