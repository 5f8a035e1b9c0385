/*
 * Runs the main menu as a BaseController. Init resets the sound and music toggles and restores the
 * saved language onto the language button. It then hides the flag panel and new-game table by
 * scaling them to zero, starts the looping menu music and moves the small banner. Each Process
 * call checks the GameManager for a back request and quits the application.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MenuController : BaseController
{
	public static MenuController Instance;
	
	public GameObject menuGUI;
	public GameObject newGameTable;
	
	public AudioClip menuMusicAudioclip;
	
	
//buttons vars
	public ButtonController newGameButton;
	public ButtonController okButton;
	public ButtonController cancleButton;
	public ButtonController playButton;
	
	public ButtonController purchaseButton;
	
	public ButtonController rateButton;
	public ButtonController moreGamesButton;
	
	public ButtonController sounds_btn;
	public ButtonController music_btn;
	
	//languages
	public List<ButtonController> flags;
	public GameObject flagPannel;
	public ButtonController ChooseLanguageButton;
	public AdmobAd.AdLayout SmallBannerPosition;

	void Awake()
	{
		Instance = this;
	}

	public void RepositionSmallBanner(AdmobAd.AdLayout BannerAdPosition)
	{
		ManagerGoogle.Instance.RepositionBanner(BannerAdPosition);
	}



	/// <summary>
	/// An empty stored "Language" (GetString returns an empty string for a missing key) falls back
	/// to English and saves it. Only the saved-language branch also calls ButtonUp.
	/// </summary>
	public void initLanguageButton()
	{
		if(PlayerPrefs.GetString("Language") == string.Empty)
		{
			print("language = NULL");
			
			PlayerPrefs.SetString("Language","English");
			Languages.Instance.SetLanguageByName("English");
			foreach(ButtonController flag in flags)
			{
				// Flags are matched by GameObject name, so each flag object must be named exactly
				// like its stored language string.
				if(flag.name == "English")
				{
					// Copies one sprite per slot of the language button, so the flag's sprites
					// array must be at least that long.
					for(int i = 0; i < ChooseLanguageButton.sprites.Length; i++)
					{
						ChooseLanguageButton.sprites[i] = flag.sprites[i];
					}
				}
			}
		}
		else
		{
			string language; 
			language = PlayerPrefs.GetString("Language");

			print("Lanuage is " + language);
			
			Languages.Instance.SetLanguageByName(language);
			foreach(ButtonController flag in flags)
			{
				if(flag.name == language)
				{
					for(int i = 0; i < ChooseLanguageButton.sprites.Length; i++)
					{
						ChooseLanguageButton.sprites[i] = flag.sprites[i];
					}
					ChooseLanguageButton.ButtonUp();
				}
			}
		}
		
	}
	
	
	
	public override void Init ()
	{
		sounds_btn.Init();
		music_btn.Init();
		
		ChooseLanguageButton.transform.localScale = Vector3.one;
		ChooseLanguageButton.GetComponent<Collider2D>().enabled = true;
		ChooseLanguageButton.gameObject.SetActive(true);
		
		// Runs after the language button is rescaled, re-enabled and activated, so its sprites are
		// swapped on a visible button.
		initLanguageButton();
		
		flagPannel.transform.localScale = Vector3.zero;
		cancleButton.OnButtonPress();
		rateButton.GetComponent<Collider2D>().enabled = true;
		moreGamesButton.GetComponent<Collider2D>().enabled = true;
		newGameTable.transform.localScale = Vector3.zero;
		AudioController.PlayMusic(GameManager.Instance.music,menuMusicAudioclip,true);
		RepositionSmallBanner(SmallBannerPosition);
	}
	
	public override void Release ()
	{
		
	}
	
	public override void Process ()
	{
		if(GameManager.Instance.IsLayoutBack)
		{
			// The flag is cleared before quitting so the same back request is not handled twice.
			GameManager.Instance.IsLayoutBack = false;
			Application.Quit();
		}
	}

	
}
