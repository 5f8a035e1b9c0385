/*
 * Holds animation-facing helpers for a character. Its methods set animator triggers on this
 * character, its partner, the two characters PlaygroundController holds, and the puzzle. The Sound
 * methods play named clips as non-looping streams through AudioController, so the sound channel's
 * volume and mute apply. gameOver returns to the level list below level 7; otherwise it fades into
 * the final scene and later goes back to the menu.
 */
using UnityEngine;

public class CharacterAnimatorController : MonoBehaviour
{

    /// <summary>
    /// Awake replaces any inspector value with this object's own Animator.
    /// </summary>
    public Animator animator ;
    public CharacterAnimatorController anotherPlayerController;

    public void Awake()
    {
        animator =  this.gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Takes a source from LanguageAudio's Environment group on every call and plays the clip found
    /// by name on it.
    /// </summary>
    public void playSound(string name)
    {
        AudioController.PlayStream(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.Environment), LanguageAudio.Instance.GetSoundByName(name, true), false);
    }


    public void PeppaNextAction()
    {
        PlaygroundController.Instance.peppaController.animator.SetTrigger("Next State");

    }
    public void ClaraNextAction()
    {
        PlaygroundController.Instance.claraController.animator.SetTrigger("Next State");

    }
    /// <summary>
    /// Triggers the partner first, then this character; anotherPlayerController must be assigned.
    /// </summary>
    public void allPlayersNextAction()
    {
        anotherPlayerController.animator.SetTrigger("Next State");
        animator.SetTrigger("Next State");

    }

    public void puzzleGameOver()
    {
        PlaygroundController.Instance.puzzle.animator.animator.SetTrigger("Game Over");

    }

    public void puzzleNextAction()
    {
        PlaygroundController.Instance.puzzle.animator.animator.SetTrigger("Next State");

    }

    /// <summary>
    /// Turns on every animator in the puzzle's environment list.
    /// </summary>
    public void envirionmentTrigget()
    {
        foreach (Animator envirnmentAnimator in PlaygroundController.Instance.puzzle.environmentController)
        {
            envirnmentAnimator.enabled = true;
        }
    }
    #region
    public void SoundCarStartEngine()
    {
        playSound("CarStartEngine");
    }

    public void SoundCarDoorClose()
    {
        playSound("CarDoorClose");
    }

    public void SoundCarDoorOpen()
    {
        playSound("CarDoorOpen");
    }
    public void SoundCarHorn()
    {
        playSound("CarHorn");
    }

    public void SoundZipper()
    {
        playSound("Zipper");
    }

    public void SoundFire()
    {
        playSound("FirePlace");
    }
    public void SoundBoatStartEngine()
    {
        playSound("BoatStartEngine");
    }
    public void SoundLocomotiveHorn()
    {
        playSound("LocomotiveHorn");
    }
    public void SoundLocomotiveLeave()
    {
        playSound("LocomotiveLeave");
    }
    public void SoundPlaneTakeOff()
    {
        playSound("PlaneTakeOff");
    }
    public void SoundBikeBell()
    {
        playSound("BikeBell");
    }
    public void SoundWoodenDoor()
    {
        playSound("WoodenDoor");
    }
    #endregion
    /// <summary>
    /// Hands off to the puzzle's moveBG.
    /// </summary>
    public void Movebg()
    {
        PlaygroundController.Instance.puzzle.moveBG();
    }

    /// <summary>
    /// Plays the clip named by the puzzle's soundNameFinish on LanguageAudio's ClaraVoice source,
    /// non-looping by PlayStream's default.
    /// </summary>
    public void sayThankYou()
    {

        AudioController.PlayStream(LanguageAudio.Instance.ClaraVoice, LanguageAudio.Instance.GetSoundByName(PlaygroundController.Instance.puzzle.soundNameFinish.name, true));
    }



    /// <summary>
    /// For levels below 7 this goes straight to the level list. Otherwise the fade screen is
    /// activated and faded. Under it, the puzzle is hidden, the final scene shown, and both
    /// characters advanced. A second fade then hides the screen, starts the thank-you line, and
    /// schedules an 8-second delayed return to the menu.
    /// </summary>
    public void gameOver()
    {
        if(PlaygroundController.Instance.LevelNumber<7)
        {
            GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
        }
        else
        {
            GameManager.Instance.fadeScreen.SetActive(true);
            GEffects.Fade(GameManager.Instance.fadeScreen, 1, 0F, 1, 0F, null, delegate
            {
                PlaygroundController.Instance.puzzle.gameObject.SetActive(false);
                PlaygroundController.Instance.finalScene.SetActive(true);
                PlaygroundController.Instance.peppaController.animator.SetTrigger("Next State");
                PlaygroundController.Instance.claraController.animator.SetTrigger("Next State");
                GEffects.Fade(GameManager.Instance.fadeScreen, 1, 1, 0F, 0F, null, delegate
                {
                    GameManager.Instance.fadeScreen.SetActive(false);
                    PlaygroundController.Instance.claraController.sayThankYou();
                DG.Tweening.DOVirtual.DelayedCall(8,delegate()
                {
                    // Only while the final scene still shows; back may have left it already.
                    if(PlaygroundController.Instance.finalScene.activeSelf)
                        GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);

                    });
                });
            });
        }
    
    }


}
