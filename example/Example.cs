// Plays the engine's part. It builds the scene from the level images, as a scene file
// would, then runs one frame of the player loop after each command read from standard input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Each name, lower-cased and followed by "Prefab", must name a public field of
	/// CascadeLevelEditor. GetField returns null for any other name, and the SetValue call then
	/// throws.
	/// </summary>
	static string[] colours = { "Red", "Orange", "Yellow", "Lime", "Green", "Turquoise", "Cyan", "Azure", "Blue", "Violet", "Magenta", "Pink" };

	public static void Main(string[] args)
	{
		// Each argument is an image path, and LoadImage replaces the 1×1 size with the image's
		// own. With no arguments, LoadScene fails on levels[0].
		LoadScene(args.Select(path => { var t = new Texture2D(1, 1); t.LoadImage(File.ReadAllBytes(path)); return t; }).ToArray());
		// Looked up before any frame runs, because GameObject.Find skips inactive objects and the
		// hint is off after the first frame.
		var hint = GameObject.Find("EditorHint");
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null; )
		{
			// The appended "1" is the default argument. "short" shakes with strength 1, "wave 4"
			// puts Z at 1, and an empty line becomes "1" and presses Alpha1.
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("1").ToArray();
			KeyCode[] keys = [];
			var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			switch (w[0])
			{
				// Maps '1' to '9' onto consecutive key codes, so '3' gives Alpha1 + 2 = Alpha3.
				// '0' and longer words fall through to the commands below.
				case var n when n.Length == 1 && n[0] > '0' && n[0] <= '9': keys = [KeyCode.Alpha1 + n[0] - '1']; break;
				case "r": keys = [KeyCode.R]; break;
				case "next": LevelSelect.NextLevel(); break;
				case "short": ScreenShake.Short(float.Parse(w[1])); break;
				case "medium": ScreenShake.Medium(float.Parse(w[1])); break;
				case "long": ScreenShake.Long(float.Parse(w[1])); break;
				case "wave": Wave(float.Parse(w[1]), float.Parse(w[2])); break;
				case "win": gm.win = true; break;
				case "lose": gm.lose = true; break;
				// Runs N frames here plus the one after the switch, so "wait 5" advances six.
				case "wait": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); break;
				case "show":
					var level = GameObject.Find("Level").transform;
					foreach (var t in Enumerable.Range(0, level.childCount).Select(level.GetChild))
						Console.WriteLine($"{t.gameObject.name} {t.localPosition} {t.GetComponent<MeshRenderer>()?.material.color}");
					Console.WriteLine($"camera {ScreenShake.shakeCam.transform.localPosition} win {gm.win} lose {gm.lose} hint {hint.activeSelf}");
					break;
				default: Console.WriteLine("commands: 1-9, r, next, short|medium|long [strength], wave X Z, win, lose, wait N, show"); break;
			}
			// Every line, known or not, ends with one frame, and only digit and r commands press
			// keys in it.
			Engine.Frame(keys);
		}
	}

	// The scene: inactive prefabs, the level, GameManager, LevelSelect, the camera, background and hint.
	public static void LoadScene(Texture2D[] levels)
	{
		Engine.Clear();
		var prefabs = new GameObject("Prefabs");
		// Prefabs stay asleep because the engine only wakes behaviours on objects active in
		// hierarchy. Instantiate copies each original's own activeSelf, which is true, so clones
		// outside Prefabs run.
		prefabs.SetActive(false);
		GameObject Prefab(string name)
		{
			var g = new GameObject(name);
			g.transform.parent = prefabs.transform;
			return g;
		}
		GameObject Tile(string name)
		{
			var g = Prefab(name);
			var r = g.AddComponent<WaveReciever>();
			r.renderer = g.AddComponent<MeshRenderer>();
			// Each tile is coloured from dark blue (0, 0, 0.4) at time 0 to white at time 1.
			var keys = new[] { new GradientColorKey { color = new Color(0, 0, 0.4f) }, new GradientColorKey { color = Color.white, time = 1 } };
			r.grad = new[] { new Gradient { colorKeys = keys } };
			return g;
		}
		var editor = new GameObject("Level").AddComponent<CascadeLevelEditor>();
		(editor.tex, editor.floorPrefab, editor.wallPrefab, editor.windPrefab) = (levels[0], Tile("Floor"), Tile("Wall"), Prefab("Wind"));
		foreach (var c in colours)
			typeof(CascadeLevelEditor).GetField(c.ToLower() + "Prefab").SetValue(editor, Prefab(c));
		var select = new GameObject("LevelSelect").AddComponent<LevelSelect>();
		(select.levelEditor, select.levelTextures, select.gameManager) = (editor, levels, new GameObject("GameManager"));
		select.gameManager.AddComponent<GameManager>();
		var camera = new GameObject("Camera");
		camera.transform.parent = new GameObject("CameraRig").transform;
		camera.AddComponent<ScreenShake>();
		new GameObject("Background").AddComponent<Background>();
		new GameObject("EditorHint").AddComponent<HideOnPlay>();
	}

	// A wave at (x, 0, z): the physics engine's part, a trigger for each tile nearer than maxScale.
	static void Wave(float x, float z)
	{
		var g = new GameObject("Wave");
		g.transform.position = new Vector3(x, 0, z);
		var wave = g.AddComponent<Wave>();
		(wave.maxScale, wave.magnitude, wave.floorDuration) = (3, 1, 1);
		var collider = g.AddComponent<Collider>();
		foreach (var r in GameObject.Find("Level").transform.GetComponentsInChildren<WaveReciever>())
			if (Vector3.Distance(r.transform.position - Vector3.up * r.transform.position.y, g.transform.position) < wave.maxScale)
				r.OnTriggerEnter(collider);
	}
}
