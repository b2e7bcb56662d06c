/*
 * Waits on unscaled real time, so it still finishes while Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class CoroutineUtil
{
	public static IEnumerator WaitForRealSeconds( float time )
	{
		float start = Time.realtimeSinceStartup;
		while( Time.realtimeSinceStartup < start + time )
		{
			yield return null;
		}
	}
}
