// Stand-in for LeanTween, which no registry serves: a small working replacement. Tweens move on by
// Time.deltaTime each frame, driven by a LeanTween behaviour that the first call puts into the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only two of LeanTween's many ease types exist here, and Ease gives every value other than
/// easeInOutBack the elastic curve.
/// </summary>
public enum LeanTweenType { easeInOutBack, easeInOutElastic }

public class LTDescr
{
	public int id;
	internal GameObject target;
	internal bool local;
	internal Vector3 from, to;
	internal float seconds, passed;
	internal LeanTweenType ease;

	public LTDescr setEase(LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}
}

public class LeanTween : MonoBehaviour
{
	static int count;
	static LeanTween driver;
	static List<LTDescr> tweens = new();

	public static LTDescr move(GameObject gameObject, Vector3 to, float seconds) => Add(gameObject, to, seconds, false);
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float seconds) => Add(gameObject, to, seconds, true);
	public static void cancel(int id) => tweens.RemoveAll(d => d.id == id);

	static LTDescr Add(GameObject gameObject, Vector3 to, float seconds, bool local)
	{
		if (!driver)
		{
			driver = new GameObject("~LeanTween").AddComponent<LeanTween>();
			tweens.Clear();
		}
		var t = gameObject.transform;
		tweens.Add(new LTDescr { id = ++count, target = gameObject, local = local, from = local ? t.localPosition : t.position, to = to, seconds = seconds });
		return tweens[^1];
	}

	void Update()
	{
		foreach (var d in tweens.ToList())
		{
			float t = Math.Min(1, (d.passed += Time.deltaTime) / d.seconds);
			if (!d.target || t >= 1) tweens.Remove(d);
			if (!d.target) continue;
			var p = t < 1 ? d.from + (d.to - d.from) * Ease(d.ease, t) : d.to;
			if (d.local) d.target.transform.localPosition = p;
			else d.target.transform.position = p;
		}
	}

	static float Ease(LeanTweenType ease, float t)
	{
		float s = 1.70158f * 1.525f, u = 2 * t - 2, w = MathF.Sin((20 * t - 11.125f) * 2 * MathF.PI / 4.5f) / 2;
		if (ease == LeanTweenType.easeInOutBack)
			return t < 0.5f ? 2 * t * t * ((s + 1) * 2 * t - s) : (u * u * ((s + 1) * u + s) + 2) / 2;
		return t < 0.5f ? -MathF.Pow(2, 20 * t - 10) * w : MathF.Pow(2, 10 - 20 * t) * w + 1;
	}
}
