/*
 * Offers a shared UTF-8 encoder, a compact timestamp defaulting to current UTC time, and an
 * in-place random shuffle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public static class Utils
{
	public static readonly UTF8Encoding UTF8Encoder = new UTF8Encoding();
	public static string GetTimestamp(DateTime? date = null)
	{
		if (!date.HasValue)
		{
			date = DateTime.UtcNow;
		}

		return date.Value.ToString("yyyyMMddHHmmssffff");
	}


	public static void Shuffle<T>(IList<T> list)
	{
		if (list == null || list.Count <= 1) {
			return;
		}
		// Walks from the end, swapping each slot with a random index at or below it, since the int
		// Range excludes its maximum.
		int n = list.Count-1;
		while (n >= 0)
		{
			int k = UnityEngine.Random.Range(0, n + 1);
			T value = list[n];
			list[n] = list[k];
			list[k] = value;
			n -= 1;
		}
	}
}
