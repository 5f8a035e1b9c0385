using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level screen controller. Progress lives in PlayerPrefs: "level_N" is 2 when completed, 1 when
/// open, else locked, and "Island1" to "Island3" open the islands.
/// </summary>
public class LevelController : BaseController
{
	public static LevelController Instance;

	public List<LevelButtonController> levelButtons;

	void Awake()
	{
		Instance = this;
	}

	public override void Init()
	{
		// Nothing stored yet means the first start, which opens level 0.
		if(!PlayerPrefs.HasKey("level_0"))
		{
			revertToStart();
		}
		showLevels();
	}

	public override void Release()
	{
		foreach(LevelButtonController levelButton in levelButtons)
		{
			levelButton.GetComponent<Collider2D>().enabled = false;
		}
	}

	public override void Process()
	{
		if(GameManager.Instance.IsLayoutBack)
		{
			GameManager.Instance.IsLayoutBack = false;
			GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
		}
	}

	void showLevels()
	{
		foreach(LevelButtonController levelButton in levelButtons)
		{
			levelButton.Init();
		}
	}

	/// <summary>
	/// Level 0 open, every other level locked, no island open.
	/// </summary>
	public void revertToStart()
	{
		setProgress(0, 0);
		PlayerPrefs.SetInt("level_0", 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Every level completed and every island open.
	/// </summary>
	public void revertTofinal()
	{
		setProgress(2, 1);
		PlayerPrefs.Save();
		showLevels();
	}

	void setProgress(int level, int island)
	{
		for(int i = 0; i < levelButtons.Count; i++)
		{
			PlayerPrefs.SetInt("level_" + i, level);
		}
		for(int i = 1; i <= 3; i++)
		{
			PlayerPrefs.SetInt("Island" + i, island);
		}
	}
}
