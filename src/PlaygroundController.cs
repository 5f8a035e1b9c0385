/*
 * Runs one playable level. Init instantiates the prefab chosen by LevelNumber, sets the level's
 * animator triggers, resets the pause GUI, plays the start voice clip and enters Playing. While
 * Playing, Process forwards each call to the puzzle, which calls win once every piece is placed.
 * win records progress in PlayerPrefs and switches to Animating, which stops the forwarding. A
 * back request leaves for the menu. Release tears down the level, frees language sounds and shows
 * a fullscreen ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlaygroundController : BaseController
{
	public static PlaygroundController Instance;
	
	//level
	public List<GameObject> puzzlesList;
	public int LevelNumber;
	public PuzzleController puzzle { get; set; }

	/// <summary>
	/// Only Playing makes Process drive the puzzle. Init enters it, and win leaves it for
	/// Animating.
	/// </summary>
	public enum GameStates {ShowingTask, Playing, Paused, Animating, ShowingResult}
	GameStates gameState;
	
	public AudioClip completePuzzle;
	
	public List<AudioClip> constructionSounds;
	
	//GUI
	public ButtonController pauseButton;
	
	public ButtonController soundButton;
	
	public ButtonController musicButton;
	public ButtonController resumeButton;
	public Transform pausePannel;
	
	public AudioClip claraCrying;
	
	//character controllers
	public CharacterAnimatorController peppaController;
	public CharacterAnimatorController claraController;
	public List<CharacterAnimatorController> initiatorController;

	public AdmobAd.AdLayout SmallBannerPosition;
	
	public GameObject finalScene;
	
	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Returns +1 or -1 with equal chance. The piece intro tween uses it to pick the direction of
	/// its random tilt.
	/// </summary>
	public static int RandomSign()
	{
		return UnityEngine.Random.value < 0.5f ? 1 : -1;
	}

	/// <summary>
	/// Must run after initLevel because it reads the clip names from the new puzzle. Old language
	/// sounds are released before the start and finish clips are loaded, and the start clip then
	/// plays on the ClaraVoice source.
	/// </summary>
	public void LanguageAudioInit()
	{
		LanguageAudio.Instance.ReleaseLanguageSounds();
		LanguageAudio.Instance.Init();
		LanguageAudio.Instance.LoadSoundByName(puzzle.soundNameStart.name,true);
		LanguageAudio.Instance.LoadSoundByName(puzzle.soundNameFinish.name,true);

		AudioController.PlayStream(LanguageAudio.Instance.ClaraVoice,LanguageAudio.Instance.GetSoundByName(puzzle.soundNameStart.name,true));
	}
	
	void initGUI()
	{
		soundButton.Init();
		musicButton.Init();
		
		resumeButton.GetComponent<Collider2D>().enabled = false;
		pausePannel.GetComponent<Alignment>().SetAlignment();
		pauseButton.GetComponent<Collider2D>().enabled = true;
		// Zero x scale keeps the resume button invisible while its collider is off, so only the
		// pause button is shown at start.
		resumeButton.transform.localScale = new Vector3(0f, 0.7f, 1f);
		pauseButton.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
	}
	
	void releaseGUI()
	{
		puzzle.release();
	}
	
	void initLevel()
	{

	
		// LevelNumber indexes puzzlesList directly, so it is zero-based and must be below
		// puzzlesList.Count.
		GameObject gameObj = Instantiate(puzzlesList[LevelNumber]);
		puzzle = gameObj.GetComponent<PuzzleController>();
		
		puzzle.BG.transform.position = Vector3.zero;
		
		puzzle.init();
		
		// The trigger name is the one-based level as a string. The addition runs before the
		// concatenation, so LevelNumber 2 sets trigger "3".
		claraController.animator.SetTrigger(LevelNumber+1+"");
		peppaController.animator.SetTrigger(LevelNumber+1+"");
		
		// Clears "Next State" and "Game Over" triggers left pending from a previous level so they
		// do not fire on entry.
		peppaController.animator.ResetTrigger("Next State");
		claraController.animator.ResetTrigger("Next State");
		peppaController.animator.ResetTrigger("Game Over");
		claraController.animator.ResetTrigger("Game Over");
	}
	
	void releaseLevel()
	{
		claraController.animator.SetTrigger("Game Over");
		peppaController.animator.SetTrigger("Game Over");
		
		peppaController.animator.ResetTrigger("Next State");
		claraController.animator.ResetTrigger("Next State");
		
		LevelController.Instance.Release();
		puzzle.release();
	}
	
	
	public void win()
	{
		// Value 2 marks a level completed and 1 marks it unlocked. The block runs only on the
		// first completion. For example, winning LevelNumber 3 stores level_3=2, level_4=1 and
		// Island2=1.
		if (PlayerPrefs.GetInt("level_" + LevelNumber) != 2)
		{
			
			PlayerPrefs.SetInt("isAnimated", 0); //for animation
			PlayerPrefs.SetInt("level_" + LevelNumber, 2);
			PlayerPrefs.SetInt("level_" + (LevelNumber+1), 1);
			switch(LevelNumber)
			{
				case 2:PlayerPrefs.SetInt("Island1",1);break;
				case 3:PlayerPrefs.SetInt("Island2",1);break;
				case 5:PlayerPrefs.SetInt("Island3",1);break;
				default:break;
			}
			PlayerPrefs.Save();
		}
		
		// On this level Clara's animator also advances, besides the Peppa trigger set below.
		if(LevelNumber == 3)
		{
			claraController.animator.SetTrigger("Next State");
		}

		// Slides the pause panel 3 units down over 0.4 s, taking it off screen during the win
		// animation.
		pausePannel.DOMoveY(pausePannel.transform.position.y-3f,0.4f);
		AudioController.PlayStream(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.Environment),completePuzzle);
		gameState = GameStates.Animating;

		peppaController.animator.SetTrigger("Next State");
		puzzle.puzzle.SetActive(false);
		puzzle.completedPuzzle.SetActive(true);

		AudioController.StopMusic(LanguageAudio.Instance.ClaraCrying);
	}
	
	public override void Init ()
	{
		// The crying loop plays only for levels below 5. win stops it.
		if(LevelNumber < 5)
		{
			AudioController.PlayMusic(LanguageAudio.Instance.ClaraCrying,claraCrying,true);
		}
		// The order matters: initLevel creates the puzzle that LanguageAudioInit reads.
		initLevel();
		initGUI();
		LanguageAudioInit();
		gameState = GameStates.Playing;
	}
	
	public override void Release ()
	{
		releaseLevel();
		releaseGUI();
		
		finalScene.SetActive(false);
		LanguageAudio.Instance.ReleaseLanguageSounds();

		ManagerGoogle.Instance.ShowFullscreenBanner();
	}
	
	public override void Process ()
	{
		if(GameManager.Instance.IsLayoutBack)
		{
			GameManager.Instance.IsLayoutBack = false;
			GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
			// The return skips puzzle processing in the frame the level is left.
			return;
		}

		
		switch(gameState)
		{	
			case GameStates.Playing:
				if(puzzle!=null)
				{
					puzzle.process();
				}
				break;
			default:break;
		}
	}

	public void RepositionSmallBanner(AdmobAd.AdLayout BannerAdPosition)
	{
		ManagerGoogle.Instance.RepositionBanner(BannerAdPosition);
	}
}
