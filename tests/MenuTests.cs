/*
 * Drives the menu with the host's tap, drag, back and wait commands, and judges the result by
 * which screens GameObject.Find still sees as active, by button sprites, by PlayerPrefs keys and
 * by the lines the game prints for sounds, ads, links and billing. Most tests build the scene
 * through Start, with settings stored beforehand; one runs the whole host through Main with a
 * settings file to show what lasts to the next run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TheSplashLeadsToTheMenuWithItsMusicAndBanner()
	{
		// Music is stored as off before the scene is built, so the menu music starts at volume 0
		// and the Music button shows its off sprite.
		Start(() => PlayerPrefs.SetInt("music_enabled", 0));
		Run("wait 1");
		Assert.NotNull(GameObject.Find("SplashScreen"));
		string output = Run("wait 2");
		Assert.Null(GameObject.Find("SplashScreen"));
		Assert.NotNull(GameObject.Find("MenuScreen"));
		Assert.Contains("sound: MenuMusic at volume 0, looping", output);
		Assert.Contains("ad: small banner placed at Bottom", output);
		Assert.Equal("MusicOffUp", SpriteOf("Music"));
	}

	[Fact]
	public void BackOnTheMenuQuitsAndTheNextRunKeepsTheSettings()
	{
		string file = Path.GetTempFileName();
		// Each line is type, key and value split by tabs, the form PlayerPrefs.UseFile reads.
		File.WriteAllText(file, "int\tsounds_enabled\t1\nint\tmusic_enabled\t1\n");
		// Back on the menu quits, which saves PlayerPrefs to the file, and Main returns 0; the
		// Music tap after it changes nothing, as MusicOnUp in the second run shows.
		Assert.Equal(0, RunHost(file, "wait 3", "tap Sounds", "back", "tap Music"));
		Assert.Contains("sounds_enabled\t0", File.ReadAllText(file));
		RunHost(file, "wait 3");
		Assert.Equal("SoundsOffUp", SpriteOf("Sounds"));
		Assert.Equal("MusicOnUp", SpriteOf("Music"));
		File.Delete(file);
	}

	static int RunHost(string file, params string[] lines)
	{
		// Main takes the settings file as its argument and reads its commands from the redirected
		// standard input, one per line.
		Console.SetIn(new StringReader(string.Join("\n", lines)));
		return Program.Main(new[] { file });
	}

	[Fact]
	public void SoundsAndMusicTogglesFlipSaveAndMute()
	{
		Start();
		Run("wait 3");
		string output = Run("tap Sounds", "tap Music");
		Assert.Equal(0, PlayerPrefs.GetInt("sounds_enabled"));
		Assert.Equal("SoundsOffUp", SpriteOf("Sounds"));
		Assert.Equal("MusicOffUp", SpriteOf("Music"));
		Assert.Equal(0, GameManager.Instance.music.volume);
		// The Sounds tap clicks before it turns sounds off; the Music tap is silent.
		Assert.Single(Regex.Matches(output, "sound: Click"));
	}

	[Fact]
	public void AFlagSetsTheLanguageOfTheVoices()
	{
		Start();
		Run("wait 3", "tap ChooseLanguage", "wait 1");
		Assert.Equal("English", PlayerPrefs.GetString("Language"));
		Assert.True(Get<Collider2D>("German").enabled);
		Run("tap German", "wait 1");
		Assert.Equal("German", PlayerPrefs.GetString("Language"));
		Assert.Equal("GermanUp", SpriteOf("ChooseLanguage"));
		Assert.Contains("sound: German/Start0", OpenLevel(0));
	}

	[Fact]
	public void TheNewGameTableCancelsOrClearsProgress()
	{
		// In these keys 2 marks a completed level and 1 an open one, as the win in PlaygroundTests
		// stores them.
		Start(() => { PlayerPrefs.SetInt("level_0", 2); PlayerPrefs.SetInt("level_1", 1); });
		Run("wait 3", "tap NewGame", "wait 1");
		Assert.False(Get<Collider2D>("Play").enabled);
		Run("tap Cancel", "wait 1");
		Assert.True(Get<Collider2D>("Play").enabled);
		// OK clears progress back to level 0 open and level 1 locked, then opens the level screen.
		Run("tap NewGame", "wait 1", "tap OK");
		Assert.NotNull(GameObject.Find("LevelScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_0"));
		Assert.Equal(0, PlayerPrefs.GetInt("level_1"));
	}

	[Fact]
	public void APressFiresOnlyWhenLiftedOverTheButton()
	{
		Start();
		// The press starts on Play and lifts over Rate, so neither button fires and Play goes back
		// to its up sprite.
		string output = Run("wait 3", "drag Play Rate");
		Assert.NotNull(GameObject.Find("MenuScreen"));
		Assert.DoesNotContain("open URL", output);
		Assert.Equal("PlayUp", SpriteOf("Play"));
	}

	[Fact]
	public void StoreButtonsOpenTheirAddressesAndPurchaseStaysUnpaid()
	{
		Start();
		string output = Run("wait 3", "tap Rate", "tap MoreGames", "tap Purchase");
		Assert.Contains("open URL: market://details?id=", output);
		Assert.Contains("WARNING: Click sound is not attached to button 'MoreGames'\nopen URL: market://search?q=pub:", output);
		Assert.Contains("billing: the purchase of 'admob' was not completed", output);
	}

	[Fact]
	public void OnTheFirstStartOnlyLevelZeroTakesAPress()
	{
		Start();
		// Level 1 is locked, so its tap leaves the level screen open; only the tap on 0 reaches
		// the playground.
		Run("wait 3", "tap Play", "tap 1");
		Assert.Equal("Open", LevelController.Instance.levelButtons[0].stateRenderer.sprite.name);
		Assert.Equal("Locked", LevelController.Instance.levelButtons[1].stateRenderer.sprite.name);
		Assert.NotNull(GameObject.Find("LevelScreen"));
		Run("tap 0");
		Assert.NotNull(GameObject.Find("PlaygroundScreen"));
	}

	[Fact]
	public void PlayAfterTheLastLevelStartsOver()
	{
		// Play with level 7, the last, completed starts over: level 0 is set back to open and
		// level 7 to 0.
		Start(() => { PlayerPrefs.SetInt("level_0", 2); PlayerPrefs.SetInt("level_7", 2); });
		Run("wait 3", "tap Play");
		Assert.Equal(1, PlayerPrefs.GetInt("level_0"));
		Assert.Equal(0, PlayerPrefs.GetInt("level_7"));
	}

	[Fact]
	public void FillAllOpensEveryLevelAndMenuOrBackLeaves()
	{
		Start();
		Run("wait 3", "tap Play", "tap FillAll");
		Assert.All(LevelController.Instance.levelButtons, b => Assert.Equal("Completed", b.stateRenderer.sprite.name));
		Assert.Equal(1, PlayerPrefs.GetInt("Island3"));
		Run("tap Menu");
		Assert.NotNull(GameObject.Find("MenuScreen"));
		Run("tap Play", "back");
		Assert.NotNull(GameObject.Find("MenuScreen"));
	}
}
