/*
 * xUnit tests that drive the game scripts through the stub engine: each test builds a scene with
 * Example.LoadScene, steps it with Engine.Frame, and checks tiles, level switching, shakes and
 * waves. Scene and engine state are static, so parallel runs are switched off. Every test starts
 * by loading a scene, and the Engine.Clear inside LoadScene drops the previous test's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
	/// <summary>
	/// TileAndObjectTypesByColour expects a grey of 0.89 to pick the floor and 0.91 the wall, so
	/// this white builds a Wall and grey a Floor.
	/// </summary>
	static Color black = new Color(0, 0, 0), grey = new Color(0.5f, 0.5f, 0.5f), white = new Color(0.92f, 0.92f, 0.92f), red = new Color(1, 0, 0);

	// A level from rows of pixels, the first row at y = 0.
	static Texture2D Level(params Color[][] rows)
	{
		var t = new Texture2D(rows[0].Length, rows.Length);
		// Row r becomes y = r, so in a two-wide level, i = 3 sets pixel (1, 1) from rows[1][1].
		for (int i = 0; i < t.width * t.height; i++) t.SetPixel(i % t.width, i / t.width, rows[i / t.width][i % t.width]);
		return t;
	}

	static CascadeLevelEditor Play(params Texture2D[] levels)
	{
		// No levels means one grey pixel, whose first built child is a Floor resting at height 5.
		Example.LoadScene(levels.Length > 0 ? levels : [Level([grey])]);
		// One frame wakes the scene's behaviours before the editor is read.
		Wait(1);
		return LevelSelect.instance.levelEditor;
	}

	static void Wait(int frames, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++) Engine.Frame(keys);
	}

	static Transform[] Children(CascadeLevelEditor e) => Enumerable.Range(0, e.transform.childCount).Select(e.transform.GetChild).ToArray();
	static Transform Tile() => Play().transform.GetChild(0);
	static GameManager Manager => LevelSelect.instance.gameManager.GetComponent<GameManager>();

	[Fact]
	public void BuildsTilesAndObjectsFromEveryRow()
	{
		var c = Children(Play(Level([grey, black], [white, red], [grey, grey])));
		var built = c.Select(t => $"{t.gameObject.name} {t.localPosition.x} {t.localPosition.z} {System.Math.Round(t.localPosition.y)}");
		// The five tiles come first in row order, with black making none, then the red object, and
		// heights are rounded.
		Assert.Equal(["Floor(Clone) 0 0 5", "Wall(Clone) 0 1 13", "Floor(Clone) 1 1 10", "Floor(Clone) 0 2 5", "Floor(Clone) 1 2 5", "Red(Clone) 1 1 10"], built.Take(6));
		Assert.Equal(16, c.Skip(6).Count(t => t.gameObject.name == "Wind(Clone)"));
		Assert.Equal(22, c.Length);
	}

	[Fact]
	public void RKeyRebuildsTheLevel()
	{
		var e = Play();
		var old = Children(e);
		Wait(1, KeyCode.R);
		Assert.All(old, t => Assert.False(t));
		Assert.Equal(old.Length, Children(e).Length);
	}

	[Fact]
	public void NumberKeyLoadsThatLevelAndRestartsTheGame()
	{
		var levels = new[] { Level([grey]), Level([grey, grey]) };
		var e = Play(levels);
		Manager.win = Manager.lose = true;
		// Alpha2 loads the two-pixel level, giving 18 children, and clears the GameManager's
		// flags. Alpha3 has no level, so tex stays the same.
		Wait(1, KeyCode.Alpha2);
		Assert.Equal(18, Children(e).Length);
		Assert.False(Manager.win || Manager.lose);
		Wait(1, KeyCode.Alpha3);
		Assert.Same(levels[1], e.tex);
	}

	[Fact]
	public void NextLevelWrapsAfterTheLast()
	{
		var levels = new[] { Level([grey]), Level([grey]) };
		var e = Play(levels);
		LevelSelect.NextLevel();
		Assert.Same(levels[1], e.tex);
		LevelSelect.NextLevel();
		Assert.Same(levels[0], e.tex);
	}

	[Fact]
	public void ShakeMovesTheCameraAndBringsItBack()
	{
		Play();
		var camera = ScreenShake.shakeCam.transform;
		ScreenShake.Medium(2);
		Wait(1);
		// Medium(2) moves the camera after one frame, and 40 frames later it is back exactly at
		// zero.
		Assert.InRange(Vector3.Distance(camera.localPosition, Vector3.zero), 0.001, 0.1415);
		Wait(40);
		Assert.Equal(Vector3.zero, camera.localPosition);
	}

	[Fact]
	public void HideOnPlayHidesItsObject()
	{
		Example.LoadScene([Level([grey])]);
		var hint = GameObject.Find("EditorHint");
		Wait(1);
		Assert.False(hint.activeSelf);
	}

	[Fact]
	public void WaveRaisesATileOnceAndItSettlesBack()
	{
		var tile = Tile().GetComponent<WaveReciever>();
		var wave = new GameObject("Wave").AddComponent<Wave>();
		(wave.maxScale, wave.magnitude, wave.floorDuration) = (3, 2, 1);
		wave.transform.position = new Vector3(0, 0, 1);
		var collider = wave.gameObject.AddComponent<Collider>();
		// The second trigger from the same collider must not add height, so the expected top is 5
		// + (3 − 1) × 2 × 2 = 13.
		tile.OnTriggerEnter(collider);
		tile.OnTriggerEnter(collider);
		Assert.Equal(5 + (3 - 1) * 2 * 2, tile.transform.position.y, 0.01);
		// 70 frames are about 1.17 s at the stub's 60 per second, which is past floorDuration 1.
		Wait(70);
		Assert.Equal(5, tile.transform.position.y, 0.01);
		Assert.Equal(tile.grad[0].Evaluate(0.3f).b, tile.renderer.material.color.b, 0.01);
	}

	[Fact]
	public void LostTilesSink()
	{
		var tile = Tile();
		Wait(30);
		Manager.lose = true;
		// 500 frames are about 8.3 s.
		Wait(500);
		Assert.True(tile.localPosition.y < -49);
	}

	[Fact]
	public void WonTilesBob()
	{
		var tile = Tile();
		var rest = tile.localPosition.y;
		Wait(30);
		Manager.win = true;
		Wait(400);
		Assert.NotEqual(rest, tile.localPosition.y);
		Assert.InRange(tile.localPosition.y, rest - 4, rest + 4);
	}

	[Fact]
	public void SameSeedBuildsTheSameLevel()
	{
		var first = Children(Play()).Select(t => t.localPosition).ToList();
		// Two loads must place every child at the same position.
		Assert.Equal(first, Children(Play()).Select(t => t.localPosition));
	}

	[Fact]
	public void TileAndObjectTypesByColour()
	{
		var e = Play();
		Assert.Same(e.floorPrefab, e.FindTileType(new Color(0.89f, 0.89f, 0.89f)));
		Assert.Same(e.wallPrefab, e.FindTileType(new Color(0.91f, 0.91f, 0.91f)));
		Assert.Same(e.yellowPrefab, e.FindPrefabType(0.2f));
		Assert.Null(e.FindPrefabType(1));
	}

	[Fact]
	public void NewShakeReplacesARunningOne()
	{
		Play();
		ScreenShake.Long(1);
		Wait(5);
		ScreenShake.Short(1);
		Wait(20);
		Assert.Equal(Vector3.zero, ScreenShake.shakeCam.transform.localPosition);
	}
}
