/*
 * Makes a sprite into a touch button. OnTouchDown takes focus and shows the pressed sprite.
 * OnTouchMove swaps between the pressed and released sprites as the touch enters or leaves the
 * collider. OnTouchUp calls OnButtonPress only if the release point is still inside. OnButtonPress
 * plays the click sound, then dispatches on the button's type to a handler. Most handlers drive
 * the MenuController, PlaygroundController, LevelController and GameManager singletons with
 * DOTween animations and collider toggles. Radio buttons use four sprites and mirror
 * AudioController's sound or music flag.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonController : InputBase
{
    public Button type;
    /// <summary>
    /// Index 0 is released and 1 is pressed. Radio buttons also use 2 (released, disabled) and 3
    /// (pressed, disabled), so they need four entries and other buttons need two.
    /// </summary>
    public Sprite[] sprites;
    /// <summary>
    /// For radio buttons this picks the sprite pair; Init overwrites it from AudioController for
    /// Music and Sounds buttons.
    /// </summary>
    public bool is_enabled = true;
    public bool radio;
    public AudioClip click_sound;
    public enum Button
    {
        Sounds,
        Music,
        Play,
        Settings,
        Pause,
        Resume,
        Menu,
        Restart,
        Purchase,
        Rate,
        MoreGames,
        Level,
        Clear,
        FillAll,
        OpenNewGameTable,
        CloseNewGameTable,
        ChooseLanguage,
        Flag
    }

    /// <summary>
    /// Cached in Awake so that ButtonUp, first called from Init in Start, already has the renderer.
    /// </summary>
    public SpriteRenderer button_renderer { get; private set; }

    private void Awake()
    {
        button_renderer = gameObject.GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Radio state is synced before the released sprite is drawn. A radio button of any type other
    /// than Music or Sounds keeps its inspector is_enabled value.
    /// </summary>
    public void Init()
    {
        if (this.radio)
        {
            if (this.type == Button.Music)
            {
                SwitchRadio(AudioController.IsMusicEnabled());
            }
            else if (this.type == Button.Sounds)
            {
                SwitchRadio(AudioController.IsSoundsEnabled());
            }
        }

        ButtonUp();
    }

    public void SetButtonState(bool enable)
    {
        this.is_enabled = enable;
        ButtonUp();
    }

    void SwitchRadio(bool enable)
    {
        this.is_enabled = enable;
    }

    /// <summary>
    /// Toggles the flag, then reads it back, so the sprite shows the value AudioController actually
    /// stored.
    /// </summary>
    public void SoundsButton()
    {
        AudioController.EnableSounds(!AudioController.IsSoundsEnabled());
        this.SetButtonState(AudioController.IsSoundsEnabled());
    }

    public void MusicButton()
    {
        AudioController.EnableMusic(!AudioController.IsMusicEnabled());
        this.SetButtonState(AudioController.IsMusicEnabled());
    }

    public void ChooseLanguageButton()
    {
        // Everything after the 0.1 s shrink runs in the completion callback. The flag panel opens
        // with a back-out ease, this collider turns off and every flag collider turns on, so flags
        // start taking taps only once this button has gone.
        transform.DOScale(Vector3.zero, 0.1f).OnComplete(delegate () {
            MenuController.Instance.flagPannel.transform.DOScale(new Vector3(0.7f,0.7f,0f), 0.1f).SetEase(Ease.OutBack);

            GetComponent<Collider2D>().enabled = false;
            foreach(ButtonController flag in MenuController.Instance.flags)
            {
                flag.GetComponent<Collider2D>().enabled = true ;
            }
            gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Resets every flag to released, then shows this one pressed. The game object's name serves as
    /// the language name, saved under "Language" and applied. After the panel shrinks, the language
    /// button is refreshed, its collider enabled, and it is scaled back to full size.
    /// </summary>
    public void FlagButton()
    {
        foreach (ButtonController flag in MenuController.Instance.flags)
        {
            flag.ButtonUp();
        }
        ButtonDown();
        PlayerPrefs.SetString("Language", gameObject.name);
        Languages.Instance.SetLanguageByName(gameObject.name);
        MenuController.Instance.flagPannel.transform.DOScale(Vector3.zero, 0.1f).OnComplete(delegate () {

            MenuController.Instance.initLanguageButton();
            MenuController.Instance.ChooseLanguageButton.GetComponent<Collider2D>().enabled = true;
            MenuController.Instance.ChooseLanguageButton.transform.DOScale(new Vector3(1,1,0), 0.1f).SetEase(Ease.OutBack);

            MenuController.Instance.ChooseLanguageButton.gameObject.SetActive(true);
        });
    }

    public void PlayButton()
    {
        // A missing "level_7" key reads as 0, so progress is reset to the start only when that key
        // holds exactly 2.
        if(PlayerPrefs.GetInt("level_7") == 2)
        {
            LevelController.Instance.revertToStart();
        }
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
    }
    public void MoreGamesButton()
    {
        Application.OpenURL("market://search?q=pub:Example+Studio");
    }

    public void RateButton()
    {
        Application.OpenURL("market://details?id=com.Melnolix.HippoWithLittleClara");
    }

    public void SettingsButton()
    {
    }

    /// <summary>
    /// Re-enables the collider of every level button before leaving for the menu.
    /// </summary>
    public void MenuButton()
    {
        foreach (LevelButtonController levelButton in LevelController.Instance.levelButtons)
        {
            levelButton.GetComponent<Collider2D>().enabled = true;
        }
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
    }
    public void FillAllButton()
    {
        LevelController.Instance.revertTofinal();
    }
    public void ClearButton()
    {
        LevelController.Instance.revertToStart();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
    }
    /// <summary>
    /// Both colliders turn off first so a second tap can't arrive mid-animation. The panel slides 6
    /// units right over 0.5 s, the pause button collapses horizontally, then resume grows to 0.7,
    /// and only after that is resume's collider enabled. The puzzle pauses immediately, without
    /// waiting for the tweens.
    /// </summary>
    public void PauseButton()
    {
        PlaygroundController.Instance.pauseButton.GetComponent<Collider2D>().enabled = false;
        PlaygroundController.Instance.resumeButton.GetComponent<Collider2D>().enabled = false;
        PlaygroundController.Instance.pausePannel.DOMoveX(PlaygroundController.Instance.pausePannel.position.x + 6, 0.5f);
        PlaygroundController.Instance.pauseButton.transform.DOScale(new Vector3(0,0.7f,1), 0.2f).OnComplete(delegate () {
            PlaygroundController.Instance.resumeButton.transform.DOScale(new Vector3(0.7f,0.7f,1), 0.2f).OnComplete(delegate () {
                PlaygroundController.Instance.resumeButton.GetComponent<Collider2D>().enabled = true;
            });
        });

        PlaygroundController.Instance.puzzle.pause();
    }

    /// <summary>
    /// Shows the table at full scale and hides the new-game button. Three other menu buttons lose
    /// their colliders so taps don't reach them behind the table.
    /// </summary>
    public void OpenNewGameTableButton()
    {
        MenuController.Instance.newGameTable.transform.DOScale(Vector3.one,0.3f);
        MenuController.Instance.newGameButton.transform.DOScale(Vector3.zero,0.3f);
        MenuController.Instance.rateButton.GetComponent<Collider2D>().enabled = false;
        MenuController.Instance.moreGamesButton.GetComponent<Collider2D>().enabled = false;
        MenuController.Instance.playButton.GetComponent<Collider2D>().enabled = false;



    }
    /// <summary>
    /// The table collapses vertically (y scale 0) over 0.4 s and the new-game button returns to 0.5
    /// scale. All four menu colliders are re-enabled.
    /// </summary>
    public void CloseNewGameTableButton()
    {
        MenuController.Instance.newGameButton.transform.DOScale(new Vector3(0.5f,0.5f,1), 0.3f);

        MenuController.Instance.newGameTable.transform.DOScale(new Vector3(1, 0, 1), 0.4f);

        MenuController.Instance.rateButton.GetComponent<Collider2D>().enabled = true;
        MenuController.Instance.newGameButton.GetComponent<Collider2D>().enabled = true;
        MenuController.Instance.playButton.GetComponent<Collider2D>().enabled = true;
        MenuController.Instance.moreGamesButton.GetComponent<Collider2D>().enabled = true;

    }
    /// <summary>
    /// The game object's name must be an integer level number, e.g. "3" selects level 3; int.Parse
    /// throws on any other name.
    /// </summary>
    public void LevelButton()
    {
        PlaygroundController.Instance.LevelNumber = int.Parse( gameObject.name);

        GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
    }
    /// <summary>
    /// Reverses PauseButton: the panel slides 6 units back, and both colliders come back only after
    /// the pause button finishes growing. The puzzle resumes at once.
    /// </summary>
    public void ResumeButton()
    {
        PlaygroundController.Instance.resumeButton.GetComponent<Collider2D>().enabled = false;
        PlaygroundController.Instance.pausePannel.DOMoveX(PlaygroundController.Instance.pausePannel.position.x - 6, 0.5f);
        PlaygroundController.Instance.resumeButton.transform.DOScale(new Vector3(0,0.7f,1), 0.2f).OnComplete(delegate () {
            PlaygroundController.Instance.pauseButton.transform.DOScale(new Vector3(0.7f,0.7f,1), 0.2f).OnComplete(delegate () {
                PlaygroundController.Instance.pauseButton.GetComponent<Collider2D>().enabled = true;
                PlaygroundController.Instance.resumeButton.GetComponent<Collider2D>().enabled = true;
            });
        });
        PlaygroundController.Instance.puzzle.resume();
    }
    public void RestartButton()
    {
    }
    public void PurchaseButton()
    {
        BillingManager.Instance.Purchase("admob");
    }
    /// <summary>
    /// The click sound plays for every type before the handler runs; a missing clip only logs a
    /// warning, and the handler still runs.
    /// </summary>
    public void OnButtonPress()
    {
        if (click_sound != null)
        {
            AudioController.PlaySound(click_sound);
        }
        else
        {
            print("WARNING: Click sound is not attached to button '" + gameObject.name + "'");
        }

        switch (this.type)
        {
            case Button.Sounds:
                this.SoundsButton();
                break;
            case Button.Music:
                this.MusicButton();
                break;
            case Button.Play:
                this.PlayButton();
                break;
            case Button.Settings:
                this.SettingsButton();
                break;
            case Button.Menu:
                this.MenuButton();
                break;
            case Button.Pause:
                this.PauseButton();
                break;
            case Button.Resume:
                this.ResumeButton();
                break;
            case Button.Restart:
                this.RestartButton();
                break;
            case Button.Purchase:
                this.PurchaseButton();
                break;
            case Button.Level:
                this.LevelButton();
                break;
            case Button.MoreGames:
                this.MoreGamesButton();
                break;
            case Button.Clear:
                this.ClearButton();
                break;
            case Button.Rate:
                this.RateButton();
                break;
            case Button.OpenNewGameTable:
                this.OpenNewGameTableButton();
                break;
            case Button.CloseNewGameTable:
                this.CloseNewGameTableButton();
                break;
            case Button.Flag:
                this.FlagButton();
                break;
            case Button.ChooseLanguage:
                this.ChooseLanguageButton();
                break;
            case Button.FillAll:
                this.FillAllButton();
                break;
        }
    }

    /// <summary>
    /// Radio buttons show sprite 1 when enabled and 3 when disabled; other buttons always show 1.
    /// </summary>
    public void ButtonDown()
    {
        if (this.radio)
        {
            this.button_renderer.sprite = this.is_enabled ? this.sprites[1] : this.sprites[3];
        }
        else
        {
            this.button_renderer.sprite = this.sprites[1];
        }
    }

    public void ButtonUp()
    {
        if (this.radio)
        {
            this.button_renderer.sprite = this.is_enabled ? this.sprites[0] : this.sprites[2];
        }
        else
        {
            this.button_renderer.sprite = this.sprites[0];
        }
    }

    /// <summary>
    /// Focus is set both locally and with InputManager; OnTouchUp acts only while local focus is
    /// set.
    /// </summary>
    public override bool OnTouchDown(Vector2 point)
    {
        this.focus = true;
        InputManager.Instance.SetFocus(GetComponent<InputBase>());

        ButtonDown();
        return true;
    }
    /// <summary>
    /// The released sprite is restored wherever the touch ends. The press fires only if the
    /// collider still contains the point, so dragging off the button cancels it.
    /// </summary>
    public override bool OnTouchUp(Vector2 point)
    {
        if (this.focus)
        {
            this.focus = false;
            InputManager.Instance.RemoveFocus(GetComponent<InputBase>());

            ButtonUp();

            if (gameObject.GetComponent<Collider2D>().OverlapPoint(point))
            {
                this.OnButtonPress();
            }
        }
        return true;
    }

    /// <summary>
    /// Only a focused button reacts, giving pressed feedback while the touch stays over it.
    /// </summary>
    public override bool OnTouchMove(Vector2 point)
    {
        if (this.focus)
        {
            if (gameObject.GetComponent<Collider2D>().OverlapPoint(point))
            {
                ButtonDown();
            }
            else
            {
                ButtonUp();
            }
        }
        return true;
    }

    /// <summary>
    /// Clearing focus means a following OnTouchUp fires no press.
    /// </summary>
    public override bool OnTouchExit(Vector2 point)
    {
        this.focus = false;
        ButtonUp();
        return true;
    }
}
