/*
 * Shakes this object by jittering its local position around the origin inside a coroutine. Short,
 * Medium and Long reach the single instance set in Awake and run 4, 8 or 32 steps. Each call stops
 * any running shake first, so the newest shake replaces the old one.
 */
using System;
using System.Collections;
using System.Configuration.Assemblies;
using UnityEngine;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ScreenShake : MonoBehaviour
{
	[NonSerialized]
	public static ScreenShake shakeCam;
	public void Awake()
	{
		shakeCam = this;
	}
	public static void Short(float multiplier)
	{
		shakeCam.ScreenShakeShort(multiplier);
	}
	public static void Short()
	{
		shakeCam.ScreenShakeShort(1.0f);
	}
	private void ScreenShakeShort(float multiplier)
	{
		StopAllCoroutines();
		shakeCam.StartCoroutine(ScreenShakeRoutine(4, multiplier));
	}
	public static void Medium(float multiplier)
	{
		shakeCam.ScreenShakeMedium(multiplier);
	}
	public static void Medium()
	{
		shakeCam.ScreenShakeMedium(1.0f);
	}
	private void ScreenShakeMedium(float multiplier)
	{
		StopAllCoroutines();
		shakeCam.StartCoroutine(ScreenShakeRoutine(8, multiplier));
	}
	public static void Long(float multiplier)
	{
		shakeCam.ScreenShakeLong(multiplier);
	}
	public static void Long()
	{
		shakeCam.ScreenShakeLong(1.0f);
	}
	private void ScreenShakeLong(float multiplier)
	{
		StopAllCoroutines();
		shakeCam.StartCoroutine(ScreenShakeRoutine(32, multiplier));
	}
	public IEnumerator ScreenShakeRoutine(int length, float multiplier)
	{
		int i = 0;
		while (i < length)
		{
			// Each step moves x and y by up to ±0.05 × multiplier, then waits 0.04–0.06 s. A Short
			// shake therefore lasts about 0.2 s and a Long one about 1.6 s.
			shakeCam.transform.localPosition = Vector3.zero + new Vector3(UnityEngine.Random.Range(-0.05f * multiplier, 0.05f * multiplier), UnityEngine.Random.Range(-0.05f * multiplier, 0.05f * multiplier), 0);
			yield return new WaitForSeconds(0.05f * UnityEngine.Random.Range(0.8f, 1.2f));
			if (i == length - 1)
			{
				// The final step puts the object back at local zero, so any other local offset on
				// this object is lost.
				shakeCam.transform.localPosition = Vector3.zero;
			}
			i++;
		}
	}
}
