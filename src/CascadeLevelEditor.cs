/*
 * Builds a level from a texture. Each pixel with nonzero grayscale becomes a floor or wall tile at
 * (x, brightest channel × height, y). Each strongly saturated pixel also spawns a prefab at the
 * same spot, chosen by its hue. A fixed number of wind objects are then scattered at random.
 * Everything spawned is parented to this transform, so DeleteChildren can clear a level before
 * Build lays down the next.
 */
using System;
using System.Configuration.Assemblies;
using UnityEngine;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class CascadeLevelEditor : MonoBehaviour
{
	public Texture2D tex;
	bool build;
	bool deleteChildren;
	public float height = 10.0f;
	public float noise = 0.1f;
	public float wallOffset = 4.0f;
	public GameObject floorPrefab;
	public GameObject wallPrefab;
	public GameObject redPrefab;
	public GameObject orangePrefab;
	public GameObject yellowPrefab;
	public GameObject limePrefab;
	public GameObject greenPrefab;
	public GameObject turquoisePrefab;
	public GameObject cyanPrefab;
	public GameObject azurePrefab;
	public GameObject bluePrefab;
	public GameObject violetPrefab;
	public GameObject magentaPrefab;
 	public GameObject pinkPrefab;
	[Space(10)]
	public GameObject windPrefab;
	public int seed;
	Color color;
	float step;
	public void Awake()
	{
		// Seeding before the first Build makes the tile bumps and wind placement at startup follow
		// from seed.
		UnityEngine.Random.seed = seed;
		Build();
	}
	public void DeleteChildren()
	{
		if (transform.childCount > 0)
		{
			// GetComponentsInChildren also returns this transform and every descendant, so the
			// loop runs at least once per direct child. DestroyImmediate removes child 0 at once,
			// so the next pass finds the following child at index 0.
			foreach (Transform child in GetComponentsInChildren<Transform>())
			{
				if (transform.childCount > 0)
				{
					DestroyImmediate(transform.GetChild(0).gameObject);
				}
			}
		}
	}
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
			DeleteChildren();
			Build();
		}
		if (build)
		{
			DeleteChildren();
			Build();
			build = false;
		}
		if (deleteChildren)
		{
			DeleteChildren();
			deleteChildren = false;
		}
	}
	public void Build()
	{
		DeleteChildren();
		for (int y = 0; y < tex.height; y++)
		{
			for (int x = 0; x < tex.width; x++)
			{				
				color = tex.GetPixel(x, y);
				// Pure black pixels leave a gap. For example, mid-gray (0.5, 0.5, 0.5) gives a
				// floor tile at y = 0.5 × 10 = 5 with the default height.
				if (color.grayscale > 0)
				{
					var tile = Instantiate(FindTileType(color));
					tile.transform.parent = transform;
					tile.transform.localPosition = new Vector3(x, color.maxColorComponent * height, y);
					// A white pixel (grayscale 1 > 0.9) becomes a wall at y = 10 + 4 = 14 with the
					// defaults.
					if (FindTileType(color) == wallPrefab)
					{
						var pos = tile.transform.localPosition;
						pos.y += wallOffset;
						tile.transform.localPosition = pos;
					}
					//prefabs bumpiness
					if (UnityEngine.Random.value < 0.5f)
					{
						var pos= tile.transform.localPosition;
						pos.y += UnityEngine.Random.Range(-noise, noise);
						tile.transform.localPosition = pos;
					}
				}
			}
		}
		//prefabs
		for (int y = 0; y < tex.height; y++)
		{
			for (int x = 0; x < tex.width; x++)
			{
				color = tex.GetPixel(x, y);
				float h = 0.0f;
				float s = 0.0f;
				float v = 0.0f;
				Color.RGBToHSV(tex.GetPixel(x, y), out h, out s, out v);
				// Grays and washed-out colours spawn no prefab. Prefabs get the tile's base
				// height, without wallOffset or jitter.
				if (s > 0.3f)
				{	
					if (FindPrefabType(h) != null)
					{
						var prefab = Instantiate(FindPrefabType(h));
						prefab.transform.parent = transform;
						prefab.transform.localPosition = new Vector3(x, color.maxColorComponent * height, y);
					}
				}
				
			}
		}
		// creating wind
		if (windPrefab != null)
		{
			// Random.Range with ints excludes the upper bound, so positions fall in x 0–63, y
			// −32–15 and z 0–127. Each wind object keeps its prefab scale times 0.8–1.2.
			for (int i = 0; i < 16; i++)
			{
				var wind = Instantiate(windPrefab);
				wind.transform.parent = transform;
				wind.transform.localPosition = new Vector3(UnityEngine.Random.Range(0, 64), UnityEngine.Random.Range(-32, 16), UnityEngine.Random.Range(0, 128));
				wind.transform.localScale = wind.transform.localScale * UnityEngine.Random.Range(0.8f, 1.2f);
			}
		}
	}
	public GameObject FindTileType(Color color)
	{
		// Build calls this only for grayscale above 0.
		if (color.grayscale > 0.9f)
		{
			return wallPrefab;
		}
		return floorPrefab;
	}
	public GameObject FindPrefabType(float hue)
	{
		// Hue in 0–1 is split into twelve equal bands. For example, hue 0.2 is below 3/12 = 0.25
		// but not 2/12, so it falls in the third band and gets yellowPrefab.
		step = (1.0f / 12.0f);
		if (hue < step)
		{
			return redPrefab;
		}
		else if (hue < step * 2)
		{
			return orangePrefab;
		}
		else if (hue < step * 3)
		{
			return yellowPrefab;
		}
		else if (hue < step * 4)
		{
			return limePrefab;
		}
		else if (hue < step * 5)
		{
			return greenPrefab;
		}
		else if (hue < step * 6)
		{
			return turquoisePrefab;
		}
		else if (hue < step * 7)
		{
			return cyanPrefab;
		}
		else if (hue < step * 8)
		{
			return azurePrefab;
		}
		else if (hue < step * 9)
		{
			return bluePrefab;
		}
		else if (hue < step * 10)
		{
			return violetPrefab;
		}
		else if (hue < step * 11)
		{
			return magentaPrefab;
		}
		else if (hue < step * 12)
		{
			return pinkPrefab;
		}
		return null;
	}
}
