using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host's game afresh, with settings in memory, and drives it by the host's
/// own commands; Run returns what the game printed.
/// </summary>
public abstract class GameTest
{
	protected static void Start(Action storedSettings = null)
	{
		PlayerPrefs.UseFile(null);
		// A new run starts with AudioController's defaults; the static fields outlive a test.
		PlayerPrefs.SetInt("sounds_enabled", 1);
		PlayerPrefs.SetInt("music_enabled", 1);
		PlayerPrefs.SetFloat("sounds_volume", 1);
		PlayerPrefs.SetFloat("music_volume", 1);
		storedSettings?.Invoke();
		Scene.Build();
	}

	protected static string Run(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
			{
				Program.Run(command);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string SpriteOf(string name)
	{
		return Get<SpriteRenderer>(name).sprite.name;
	}

	/// <summary>
	/// Opens the level, stored as open, through the menu and the level screen, and deals it.
	/// </summary>
	protected static string OpenLevel(int level)
	{
		PlayerPrefs.SetInt("level_0", 1);
		PlayerPrefs.SetInt("level_" + level, 1);
		return Run("wait 3", "tap Play", "tap " + level, "wait 3");
	}

	protected static string PlaceTopPiece()
	{
		(string piece, string slot) = TopPiece();
		return Run("drag " + piece + " " + slot, "wait 0.5");
	}

	/// <summary>
	/// The piece on top of the pile, the last that show lists there, and its slot.
	/// </summary>
	protected static (string piece, string slot) TopPiece()
	{
		string[] top = Run("show").Split('\n').Last(l => l.StartsWith("Piece") && l.Contains("at (5.5, -2.5")).Split(' ');
		return (top[0], top[2].TrimEnd(':'));
	}
}
