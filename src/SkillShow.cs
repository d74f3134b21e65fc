/*
 * Plays a looping frame animation on the attached UITexture, picking one of six texture sequences
 * from the selected role. Awake loads every frame of all six sequences, subscribes to
 * ChooseRoleIDChange and applies the current role once; OnDestroy unsubscribes. The handler swaps
 * the active sequence and restarts it, and Update advances one frame on every even frame count.
 */
using UnityEngine;
using System;

public class SkillShow : MonoBehaviour
{
	public Texture[] pinkTextures;
	public Texture[] yellowTextures;
	public Texture[] violetTextures;
	public Texture[] blueTextures;
	public Texture[] greenTextures;
	public Texture[] redTextures;
	private Texture[] curTextures;
	private UITexture curT;
	private int curIndex;

	/// <summary>
	/// The arrays in Init are sized from these counts, so an edited count must match the number of
	/// frame assets that exist.
	/// </summary>
	public int pinkCount = 35;
	public int yellowCount = 54;
	public int violetCount = 66;
	public int blueCount = 54;
	public int greenCount = 44;
	public int redCount = 23;

	public string pinkName = "fense";
	public string yellowName = "huangse";
	public string violetName = "zise";
	public string blueName = "lanse";
	public string greenName = "lvse";
	public string redName = "hongse";

	void Awake()
	{
		Init();
		Singleton<EventManager>.Instance.AddEventListener("ChooseRoleIDChange", OnChooseRoleIDChangeEventHandler);
		// Update uses curT, so it must be set before the first frame. The handler call then picks
		// the starting sequence.
		curT = GetComponent<UITexture>();
		OnChooseRoleIDChangeEventHandler(this, null);
	}

	void OnDestroy()
	{
		Singleton<EventManager>.Instance.RemoveEventListener("ChooseRoleIDChange", OnChooseRoleIDChangeEventHandler);
	}

	void Init()
	{
		pinkTextures = new Texture[pinkCount];
		for (int i = 0; i < pinkCount; i++)
		{
			// Frame names use a 1-based, three-digit index: i = 0 loads pinkName + "001" and i =
			// 34 loads pinkName + "035", each from the "SkillShow/" + pinkName folder.
			pinkTextures[i] = Singleton<GameResMgr>.Instance.GetTextureByName(pinkName + (i + 1).ToString("D3"), "SkillShow/" + pinkName);
		}

		yellowTextures = new Texture[yellowCount];
		for (int i = 0; i < yellowCount; i++)
		{
			yellowTextures[i] = Singleton<GameResMgr>.Instance.GetTextureByName(yellowName + (i + 1).ToString("D3"), "SkillShow/" + yellowName);
		}

		violetTextures = new Texture[violetCount];
		for (int i = 0; i < violetCount; i++)
		{
			violetTextures[i] = Singleton<GameResMgr>.Instance.GetTextureByName(violetName + (i + 1).ToString("D3"), "SkillShow/" + violetName);
		}

		blueTextures = new Texture[blueCount];
		for (int i = 0; i < blueCount; i++)
		{
			blueTextures[i] = Singleton<GameResMgr>.Instance.GetTextureByName(blueName + (i + 1).ToString("D3"), "SkillShow/" + blueName);
		}

		greenTextures = new Texture[greenCount];
		for (int i = 0; i < greenCount; i++)
		{
			greenTextures[i] = Singleton<GameResMgr>.Instance.GetTextureByName(greenName + (i + 1).ToString("D3"), "SkillShow/" + greenName);
		}

		redTextures = new Texture[redCount];
		for (int i = 0; i < redCount; i++)
		{
			redTextures[i] = Singleton<GameResMgr>.Instance.GetTextureByName(redName + (i + 1).ToString("D3"), "SkillShow/" + redName);
		}
	}

	void OnChooseRoleIDChangeEventHandler(object sender, EventArgs e)
	{
		// An unmatched role ID keeps the previous sequence. Before any match that is null, and
		// Update then shows nothing.
		switch (LocalDataMgr.RoleID)
		{
			case 301:
				curTextures = pinkTextures;
				break;
			case 501:
				curTextures = yellowTextures;
				break;
			case 601:
				curTextures = violetTextures;
				break;
			case 101:
				curTextures = blueTextures;
				break;
			case 201:
				curTextures = greenTextures;
				break;
			case 401:
				curTextures = redTextures;
				break;
			default:
				break;
		}

		curIndex = 0;
	}

	void Update()
	{
		// The index is incremented before it is shown, so with 35 frames the display order is 1
		// through 34 and then 0.
		if (Time.frameCount % 2 == 0 && curTextures != null && curTextures.Length > 0)
		{
			curIndex++;
			curIndex %= curTextures.Length;
			curT.mainTexture = curTextures[curIndex];
		}
	}
}
