/*
 * Plays levels through the host's commands: deals the pieces, drags them onto slots, pauses, wins,
 * leaves with back, and fires animation events by name. Results are read from sounds printed,
 * animator triggers, sorting orders, positions and the PlayerPrefs progress keys. Puzzle reaches
 * the current level's PuzzleController through PlaygroundController.Instance, and Scene gives the
 * piece counts the tests compare with.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class PlaygroundTests : GameTest
{
	/// <summary>
	/// Read again on each use, since leaving a level destroys its puzzle and the next opening
	/// builds another.
	/// </summary>
	static PuzzleController Puzzle { get { return PlaygroundController.Instance.puzzle; } }

	[Fact]
	public void ALevelIsDealtWithItsSounds()
	{
		Start();
		string output = OpenLevel(0);
		// Each piece has its own parent, so the distinct parents number Scene.Pieces; shown pieces
		// are the enabled ones at scale 1.5, and hidden ones sit at scale 0.
		Assert.Equal(Scene.Pieces, Puzzle.pieces.Select(p => p.transform.parent).Distinct().Count());
		Assert.Equal(Scene.ShownPlaceholders, Puzzle.pieces.Count(p => p.GetComponent<Collider2D>().enabled && p.transform.localScale.x == 1.5f));
		Assert.All(Puzzle.hiddenPieces, p => Assert.Equal(0, p.transform.localScale.x));
		Assert.Contains("sound: ClaraCrying at volume 1, looping", output);
		Assert.Contains("sound: Background0 at volume 1, looping", output);
		Assert.Contains("sound: English/Start0 at volume 1", output);
	}

	[Fact]
	public void APieceStaysFreeElsewhereAndSnapsIntoItsSlot()
	{
		Start();
		OpenLevel(0);
		(string piece, string slot) = TopPiece();
		// Any slot but the piece's own: Slot4 unless that is the right one.
		string other = slot == "Slot4" ? "Slot3" : "Slot4";
		Run("drag " + piece + " " + other);
		PuzzleItemController item = Get<PuzzleItemController>(piece);
		Assert.False(item.isPlaced);
		Assert.Equal(2, item.spriteRenderer.sortingOrder);
		Assert.Equal(GameObject.Find(other).transform.position.x, item.transform.position.x, 3);
		// Dropped over the Pause button, away from any slot, the piece goes back to the x of the
		// pieces group.
		Run("drag " + piece + " Pause");
		Assert.Equal(Puzzle.piecesGroup.transform.position.x, item.transform.position.x, 3);
		Assert.Contains("sound: Construction", PlaceTopPiece());
		Assert.True(item.isPlaced);
		Assert.Equal(0, item.spriteRenderer.sortingOrder);
		Assert.False(item.GetComponent<Collider2D>().enabled);
		// One placement leaves a single hidden piece, and the unplaced pieces at scale 1.5 are
		// back to Scene.ShownPlaceholders, so placing one shows another.
		Assert.Single(Puzzle.hiddenPieces);
		Assert.Equal(Scene.ShownPlaceholders, Puzzle.pieces.Count(p => !p.isPlaced && p.transform.localScale.x == 1.5f));
	}

	[Fact]
	public void PlacingTheLastPieceWinsOnce()
	{
		Start();
		OpenLevel(2);
		float panelY = PlaygroundController.Instance.pausePannel.position.y;
		for (int i = 0; i < Scene.Pieces; i++)
		{
			PlaceTopPiece();
		}
		// Winning level 2 stores it as 2, opens level 3 with 1, and sets Island1 but not Island2.
		Assert.Equal(2, PlayerPrefs.GetInt("level_2"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Island1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Island2"));
		Assert.True(Puzzle.completedPuzzle.activeSelf);
		Assert.False(Puzzle.puzzle.activeSelf);
		Assert.False(LanguageAudio.Instance.ClaraCrying.isPlaying);
		Assert.Equal(panelY - 3, PlaygroundController.Instance.pausePannel.position.y, 3);

		// Level 3 is set back to 0 before level 2 is won again, so its staying 0 shows the second
		// win does not open the next level.
		PlayerPrefs.SetInt("level_3", 0);
		Run("back", "tap Play", "tap 2", "wait 3");
		for (int i = 0; i < Scene.Pieces; i++)
		{
			PlaceTopPiece();
		}
		Assert.True(Puzzle.completedPuzzle.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("level_3"));
	}

	[Fact]
	public void PauseFreezesThePiecesAndResumeUndoesIt()
	{
		Start();
		OpenLevel(0);
		Transform panel = PlaygroundController.Instance.pausePannel;
		float x = panel.position.x;
		// Pausing moves the panel 6 units right, shrinks the pause button to scale 0 and turns
		// every piece's collider off.
		Run("tap Pause", "wait 1");
		Assert.Equal(x + 6, panel.position.x, 3);
		Assert.Equal(0, PlaygroundController.Instance.pauseButton.transform.localScale.x);
		Assert.All(Puzzle.pieces, p => Assert.False(p.GetComponent<Collider2D>().enabled));
		Run("tap Music");
		Assert.Equal(0, LanguageAudio.Instance.ClaraCrying.volume);
		// A second tap while Resume shrinks finds its collider off.
		Run("tap Resume", "tap Resume", "wait 1");
		Assert.Equal(x, panel.position.x, 3);
		Assert.Equal(0, PlaygroundController.Instance.resumeButton.transform.localScale.x);
		Assert.Equal(Scene.Pieces, Puzzle.pieces.Count(p => p.GetComponent<Collider2D>().enabled));
	}

	[Fact]
	public void BackFromALevelReleasesIt()
	{
		Start();
		OpenLevel(0);
		PuzzleController puzzle = Puzzle;
		string output = Run("back", "wait 0.1");
		Assert.NotNull(GameObject.Find("MenuScreen"));
		// Unity-style == counts the destroyed puzzle as null; Assert.Null would see the reference
		// that is still held.
		Assert.True(puzzle == null);
		Assert.False(LanguageAudio.Instance.ClaraCrying.isPlaying);
		Assert.DoesNotContain(LanguageAudio.Instance.LevelBG, source => source.isPlaying);
		Assert.Contains("ad: fullscreen banner shown", output);
	}

	[Fact]
	public void SoundEventsPlayAtTheSoundsSetting()
	{
		Start();
		OpenLevel(0);
		Assert.Contains("sound: English/CarHorn at volume 1", Run("event Peppa SoundCarHorn"));
		Run("tap Pause", "wait 1", "tap Sounds");
		// Sounds turned off on the pause panel still let the event play, now at volume 0.
		Assert.Contains("sound: English/Zipper at volume 0", Run("event Clara playSound Zipper"));
	}

	[Fact]
	public void TriggerEventsSetTheirAnimators()
	{
		Start();
		OpenLevel(0);
		// Each event calls the named method on the named object's scripts, as an animation event
		// does.
		Run("event Peppa ClaraNextAction", "event Clara puzzleNextAction", "event Peppa envirionmentTrigget");
		Assert.Contains("Next State", PlaygroundController.Instance.claraController.animator.triggers);
		Assert.Contains("Next State", Puzzle.animator.animator.triggers);
		Assert.True(Puzzle.environmentController[0].enabled);
	}

	[Fact]
	public void MovebgSlidesTheLevelAwayThenOpensTheLevelScreen()
	{
		Start();
		OpenLevel(0);
		Transform background = Puzzle.BG;
		Run("event Peppa Movebg", "wait 5.9");
		Assert.True(background.position.x < -30);
		Assert.NotNull(GameObject.Find("PlaygroundScreen"));
		Run("wait 0.2");
		Assert.NotNull(GameObject.Find("LevelScreen"));
		// Left by back during the slide, the level no longer opens the level screen.
		Run("tap 0", "wait 3", "event Peppa Movebg", "wait 1", "back", "tap Play", "tap 0", "wait 6");
		Assert.NotNull(GameObject.Find("PlaygroundScreen"));
	}

	[Fact]
	public void GameOverBelowTheLastLevelOpensTheLevelScreen()
	{
		Start();
		OpenLevel(6);
		Run("event Clara gameOver");
		Assert.NotNull(GameObject.Find("LevelScreen"));
	}

	[Fact]
	public void TheLastLevelEndsWithTheFinalSceneThenTheMenu()
	{
		Start();
		Assert.DoesNotContain("ClaraCrying", OpenLevel(7));
		Run("event Train changeLayerTo0");
		Assert.Equal(0, Get<SpriteRenderer>("TrainDoor").sortingOrder);
		Run("event Train changeLayerTo7");
		Assert.Equal(7, Get<SpriteRenderer>("TrainDoor").sortingOrder);

		// Timed from gameOver: the final scene shows by 1.1 s, the Finish7 voice plays and the
		// fade screen is off by 2.1 s, the playground is still there at 9.9 s, and the menu is up
		// by 10.1 s.
		Run("event Clara gameOver", "wait 1.1");
		Assert.True(PlaygroundController.Instance.finalScene.activeSelf);
		Assert.False(Puzzle.gameObject.activeSelf);
		Assert.Contains("Next State", PlaygroundController.Instance.peppaController.animator.triggers);
		Assert.Contains("sound: English/Finish7", Run("wait 1"));
		Assert.False(GameManager.Instance.fadeScreen.activeSelf);
		Run("wait 7.8");
		Assert.NotNull(GameObject.Find("PlaygroundScreen"));
		Run("wait 0.2");
		Assert.NotNull(GameObject.Find("MenuScreen"));
	}
}
