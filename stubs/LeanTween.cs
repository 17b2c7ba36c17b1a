// Stand-in for LeanTween, which no registry serves: a small working replacement with the calls the
// scripts make. Tweens move on by Time.deltaTime each frame, driven by a LeanTween behaviour that the
// first call puts into the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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
	static List<LTDescr> tweens = new List<LTDescr>();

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
		var d = new LTDescr { id = ++count, target = gameObject, local = local, to = to, seconds = seconds };
		d.from = local ? gameObject.transform.localPosition : gameObject.transform.position;
		tweens.Add(d);
		return d;
	}

	void Update()
	{
		foreach (var d in tweens.ToList())
		{
			d.passed += Time.deltaTime;
			float t = d.seconds > 0 ? Math.Min(1, d.passed / d.seconds) : 1;
			if (!d.target || t >= 1) tweens.Remove(d);
			if (!d.target) continue;
			var p = t >= 1 ? d.to : d.from + (d.to - d.from) * Ease(d.ease, t);
			if (d.local) d.target.transform.localPosition = p;
			else d.target.transform.position = p;
		}
	}

	static float Ease(LeanTweenType ease, float t)
	{
		if (ease == LeanTweenType.easeInOutBack)
		{
			float s = 1.70158f * 1.525f;
			t *= 2;
			return t < 1 ? t * t * ((s + 1) * t - s) / 2 : ((t - 2) * (t - 2) * ((s + 1) * (t - 2) + s) + 2) / 2;
		}
		float c = 2 * MathF.PI / 4.5f, w = MathF.Sin((20 * t - 11.125f) * c) / 2;
		return t < 0.5f ? -MathF.Pow(2, 20 * t - 10) * w : MathF.Pow(2, 10 - 20 * t) * w + 1;
	}
}
