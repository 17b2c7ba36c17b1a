// Stand-in for the Unity engine (UnityEngine), which can't be had here: a plain scene of objects,
// a player loop driven one frame at a time by Engine.Frame, and only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StbImageSharp;
using static System.FormattableString;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> scene = new();
		internal static KeyCode[] keys = [];
		internal static int frame;
		internal const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// One frame of the player loop with the keys pressed in it.
		public static void Frame(params KeyCode[] pressed)
		{
			// Only Awake, OnEnable, Start, Update, OnDisable and Invoke targets are ever called
			// here. Unity's other messages, such as LateUpdate, FixedUpdate or trigger events,
			// never fire on their own.
			keys = pressed;
			frame++;
			Wake();
			foreach (var b in Live()) b.Call("Update");
			foreach (var b in Live()) b.RunTimers();
			Wake();
		}

		// Empties the scene, as loading a new scene does.
		public static void Clear() => scene.ToList().ForEach(Object.DestroyImmediate);

		static List<MonoBehaviour> Live() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static void Wake()
		{
			for (List<MonoBehaviour> fresh; (fresh = Live().Where(b => !b.started).ToList()).Count > 0; )
			{
				foreach (var b in fresh.Where(b => !b.awake))
				{
					b.awake = true;
					b.Call("Awake");
					b.Call("OnEnable");
				}
				foreach (var b in fresh.Where(b => b.live))
				{
					b.started = true;
					if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
				}
			}
		}
	}

	public class Object
	{
		public string name;
		internal bool dead;

		public static implicit operator bool(Object o) => o != null && !o.dead;

		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Copy(original, map);
			copy.name += "(Clone)";
			foreach (var b in map.Values.OfType<MonoBehaviour>())
				foreach (var f in b.GetType().GetFields(Engine.any))
					if (f.GetValue(b) is Object o && map.TryGetValue(o, out var c)) f.SetValue(b, c);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			var g = new GameObject(original.name) { activeSelf = original.activeSelf };
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localScale = original.transform.localScale;
			foreach (var c in original.components.Skip(1))
			{
				var n = (Component)c.MemberwiseClone();
				n.gameObject = g;
				if (n is MeshRenderer r) r.material = new Material { color = r.material.color };
				if (n is MonoBehaviour b) (b.awake, b.started, b.timers) = (false, false, new());
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var child in original.transform.children) Copy(child.gameObject, map).transform.parent = g.transform;
			return g;
		}

		public static void DestroyImmediate(GameObject g)
		{
			g.transform.parent = null;
			// Calls neither OnDisable nor OnDestroy, both of which Unity's DestroyImmediate sends.
			Kill(g);
		}

		static void Kill(GameObject g)
		{
			Engine.scene.Remove(g);
			g.dead = true;
			g.components.ForEach(c => c.dead = true);
			g.transform.children.ForEach(c => Kill(c.gameObject));
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new();
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Compares the whole name only, whereas Unity's Find also reads '/' as a path separator.
		/// </summary>
		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			// Only this object's own behaviours get OnEnable and OnDisable, whereas Unity also
			// sends them to its active children's behaviours.
			var awake = components.OfType<MonoBehaviour>().Where(b => b.awake).ToList();
			if (!value) awake.ForEach(b => b.Call("OnDisable"));
			activeSelf = value;
			if (value) awake.ForEach(b => b.Call("OnEnable"));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		/// <summary>
		/// Includes components on inactive children, which Unity's default overload skips.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new();
		Transform p;

		public Transform parent
		{
			get => p;
			set
			{
				p?.children.Remove(this);
				(p = value)?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Adds parent offsets only, without the parent rotation and scale that Unity applies.
			get => (p ? p.position : Vector3.zero) + localPosition;
			set => localPosition = value - (p ? p.position : Vector3.zero);
		}

		/// <summary>
		/// Always world up, unlike Unity, where up follows the transform's rotation.
		/// </summary>
		public Vector3 up => Vector3.up;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;
		internal bool live => this && gameObject.activeInHierarchy;
		internal List<(float due, int frame, IEnumerator routine, string method)> timers = new();

		internal object Call(string method)
		{
			return !live ? null : GetType().GetMethod(method, Engine.any)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal void RunTimers()
		{
			foreach (var t in timers.ToList())
			{
				if (!timers.Contains(t) || t.frame == Engine.frame || t.due > Time.realtimeSinceStartup || !live) continue;
				timers.Remove(t);
				if (t.routine != null) StartCoroutine(t.routine);
				else Call(t.method);
			}
		}

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) timers.Add((Time.realtimeSinceStartup + ((routine.Current as WaitForSeconds)?.seconds ?? 0), Engine.frame, routine, null));
		}

		public void StopAllCoroutines() => timers.RemoveAll(t => t.routine != null);
		public void Invoke(string method, float seconds) => timers.Add((Time.realtimeSinceStartup + seconds, Engine.frame, null, method));
		public void CancelInvoke() => timers.RemoveAll(t => t.method != null);
	}

	public class Collider : Component { }

	public class MeshRenderer : Component
	{
		public Material material = new();
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		/// <summary>
		/// Time is the frame count at a fixed 60 frames a second, not the real clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => Engine.frame / 60f;
		public static float deltaTime => 1 / 60f;
	}

	public enum KeyCode { R, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

	public static class Input
	{
		public static bool anyKey => Engine.keys.Length > 0;
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Random
	{
		static System.Random random = new();
		/// <summary>
		/// A seed repeats this generator's own sequence, not the numbers Unity gives for that seed.
		/// </summary>
		public static int seed { set => random = new System.Random(value); }
		public static float value => random.Next(0x1000001) / (float)0x1000000;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static float Sin(float f) => MathF.Sin(f);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b)
		{
			var d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString() => Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
		public static Color white => new Color(1, 1, 1);
		public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;
		public float maxColorComponent => Math.Max(r, Math.Max(g, b));

		public static void RGBToHSV(Color c, out float h, out float s, out float v)
		{
			v = c.maxColorComponent;
			float d = v - Math.Min(c.r, Math.Min(c.g, c.b));
			s = v > 0 ? d / v : 0;
			h = d == 0 ? 0 : v == c.r ? (c.g - c.b) / d : v == c.g ? 2 + (c.b - c.r) / d : 4 + (c.r - c.g) / d;
			h = (h / 6 + 1) % 1;
		}

		public override string ToString() => Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys;

		public Color Evaluate(float time)
		{
			// Alpha is blended from the colour keys here, whereas Unity's Gradient takes alpha
			// from separate alpha keys.
			var k = colorKeys;
			if (time <= k[0].time) return k[0].color;
			for (int i = 1; i < k.Length; i++)
			{
				if (time > k[i].time) continue;
				Color a = k[i - 1].color, b = k[i].color;
				float f = (time - k[i - 1].time) / (k[i].time - k[i - 1].time);
				return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
			}
			return k[k.Length - 1].color;
		}
	}

	public class Texture2D : Object
	{
		Color[] pixels;
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) => (this.width, this.height, pixels) = (width, height, new Color[width * height]);
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

		// Reads a PNG; y = 0 is the image's bottom row, as in Unity.
		public bool LoadImage(byte[] data)
		{
			var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			(width, height, pixels) = (image.Width, image.Height, new Color[image.Width * image.Height]);
			var d = image.Data.Select(c => c / 255f).ToArray();
			for (int i = 0; i < pixels.Length; i++)
				pixels[(height - 1 - i / width) * width + i % width] = new Color(d[i * 4], d[i * 4 + 1], d[i * 4 + 2], d[i * 4 + 3]);
			return true;
		}
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI { class Graphic { } }
namespace UnityEngine.Events { class UnityEvent { } }
