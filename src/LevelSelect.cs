/*
 * Switches levels by handing a texture to the level editor and rebuilding it. Number keys 1–9 jump
 * straight to a level, while NextLevel steps forward and wraps to the first. After each rebuild
 * the game manager object is turned off and on, so Unity runs its components' OnDisable and
 * OnEnable. NextLevel reaches everything through the static instance, so Awake must have run
 * first.
 */
using System;
using System.Configuration.Assemblies;
using UnityEngine;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class LevelSelect : MonoBehaviour
{
	[NonSerialized]
	public static LevelSelect instance;
	public CascadeLevelEditor levelEditor;
	public Texture2D[] levelTextures;
	public GameObject gameManager;
	KeyCode[] buttons = new KeyCode[9];
	int currentLevel;
	public void Awake()
	{
		buttons = new KeyCode[]{KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9};
		instance = this;
	}
	public void Update()
	{
		if (Input.anyKey)
		{
			// Both array lengths bound the loop. With three textures only keys 1–3 react, and
			// textures past the ninth can only be reached through NextLevel.
			for (int i = 0; i < buttons.Length && i < levelTextures.Length; i++)
			{
				if (Input.GetKeyDown(buttons[i]))
				{
					instance.levelEditor.tex = levelTextures[i];
					instance.levelEditor.Build();
					
					instance.gameManager.gameObject.SetActive(false);
					instance.gameManager.gameObject.SetActive(true);
					
					instance.currentLevel = i;
				}
			}
		}
	}
	public static void NextLevel()
	{
		// With three textures, being on index 2 takes the else branch and reloads index 0.
		if (instance.currentLevel < instance.levelTextures.Length - 1)
		{
			instance.currentLevel++;
			instance.levelEditor.tex = instance.levelTextures[instance.currentLevel];
			instance.levelEditor.Build();
			
			instance.gameManager.gameObject.SetActive(false);
			instance.gameManager.gameObject.SetActive(true);
		}
		else
		{
			instance.levelEditor.tex = instance.levelTextures[0];
			instance.levelEditor.Build();
			
			instance.gameManager.gameObject.SetActive(false);
			instance.gameManager.gameObject.SetActive(true);
			instance.currentLevel = 0;
		}
	}	
}
