/*
 * Checks AudioController's channel switches, pause and saved settings on one AudioSource; xUnit
 * builds a new instance for each test, so the constructor runs before each one and puts the scene,
 * PlayerPrefs and both channels back in a known state.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class AudioControllerTests
{
	readonly AudioSource source;

	public AudioControllerTests()
	{
		FrameLoop.Reset();
		PlayerPrefs.UseFile(null);
		AudioController.Init();
		AudioController.EnableSounds(true);
		AudioController.EnableMusic(true);
		AudioController.SetSoundsVolume(1);
		source = new GameObject("source").AddComponent<AudioSource>();
		source.clip = new AudioClip { name = "clip" };
	}

	[Fact]
	public void ADisabledChannelMutesItsSourcesAndKeepsTheLevel()
	{
		AudioController.SetMusicVolume(0.8f);
		AudioController.PlayMusic(source);
		AudioController.EnableMusic(false);
		Assert.Equal(0, source.volume);
		AudioController.EnableMusic(true);
		Assert.Equal(0.8f, source.volume);
	}

	[Fact]
	public void UnpausingADisabledChannelDoesNotPlay()
	{
		// Pause(false) with sounds off leaves the stream stopped but still paused, so a later
		// Pause(false) with sounds on resumes it.
		AudioController.PlayStream(source);
		AudioController.Pause(true);
		AudioController.EnableSounds(false);
		AudioController.Pause(false);
		Assert.False(source.isPlaying);
		AudioController.EnableSounds(true);
		AudioController.Pause(false);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void UnpausingGoesOnWhereItPausedAndLeavesFinishedSoundsDone()
	{
		AudioSource finished = new GameObject("finished").AddComponent<AudioSource>();
		AudioController.PlayStream(finished, source.clip);
		// The paused second does not count: source plays 0.6 s before the pause and ends within
		// 0.6 s after it, while finished, 1.2 s into the same clip at the pause, is over and is
		// not resumed.
		Program.Run("wait 0.6");
		AudioController.PlayStream(source);
		Program.Run("wait 0.6");
		AudioController.Pause(true);
		Program.Run("wait 1");
		AudioController.Pause(false);
		Assert.False(finished.isPlaying);
		Assert.True(source.isPlaying);
		Program.Run("wait 0.6");
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void ASourcePlayedTwiceIsRegisteredOnce()
	{
		// Were the source still registered after the stop, disabling sounds would set its volume
		// to 0; volume 1 shows one stop removed the single entry.
		AudioController.PlayStream(source);
		AudioController.PlayStream(source);
		AudioController.StopStream(source);
		AudioController.EnableSounds(false);
		Assert.Equal(1, source.volume);
	}

	[Fact]
	public void InitReadsBackTheSavedSettings()
	{
		string file = Path.GetTempFileName();
		PlayerPrefs.UseFile(file);
		AudioController.EnableSounds(false);
		PlayerPrefs.Save();
		AudioController.EnableSounds(true);
		// UseFile reloads the file and drops the unsaved re-enable, so Init reads sounds as off.
		PlayerPrefs.UseFile(file);
		AudioController.Init();
		Assert.False(AudioController.IsSoundsEnabled());
		File.Delete(file);
	}

	[Fact]
	public void NoOneShotSoundPlaysWhileSoundsAreOff()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		AudioController.EnableSounds(false);
		AudioController.PlaySound(source.clip);
		AudioController.EnableSounds(true);
		AudioController.PlaySound(source.clip);
		Console.SetOut(console);
		Assert.Equal("sound: clip at volume 1\n", output.ToString());
	}
}
