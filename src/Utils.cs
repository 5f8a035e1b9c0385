using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
	/// <summary>
	/// A new list with the same elements in a random order.
	/// </summary>
	public static List<T> Shuffle<T>(List<T> list)
	{
		List<T> shuffled = new List<T>(list);
		for(int i = shuffled.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = shuffled[i];
			shuffled[i] = shuffled[j];
			shuffled[j] = item;
		}
		return shuffled;
	}
}
