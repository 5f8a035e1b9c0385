// Stand-in for the Unity engine's services: time, screen, touch input, PlayerPrefs kept in a file,
// Resources, Application, Debug, and the frame loop that the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 30; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>
		/// The host's part: the touches and keys of the coming frame.
		/// </summary>
		public static readonly List<Touch> fedTouches = new List<Touch>();
		public static readonly List<KeyCode> fedKeys = new List<KeyCode>();

		public static int touchCount { get { return fedTouches.Count; } }

		public static Touch GetTouch(int index)
		{
			return fedTouches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return fedKeys.Contains(key);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static bool quitRequested { get; internal set; }

		public static void OpenURL(string url)
		{
			Console.WriteLine("open URL: " + url);
		}

		/// <summary>
		/// Saves PlayerPrefs, as Unity does on quitting; the host then ends.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			quitRequested = true;
		}
	}

	/// <summary>
	/// Finds only the assets that the host has put there; a missing one is null.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			assets.TryGetValue(path, out Object asset);
			return asset as T;
		}
	}

	/// <summary>
	/// Kept in a file, a line a key, so that settings and progress last from one run to the next.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Reads the settings from the file, which Save writes; null keeps them in memory only.
		/// </summary>
		public static void UseFile(string path)
		{
			file = path;
			values = new Dictionary<string, object>();
			if (path == null || !File.Exists(path))
			{
				return;
			}
			foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')))
			{
				values[line[1]] = line[0] == "int" ? int.Parse(line[2]) : line[0] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		static T get<T>(string key, T defaultValue)
		{
			return values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllLines(file, values.Select(v => (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
			}
		}
	}

	/// <summary>
	/// The host's part: one frame is the Update of every active behaviour (Start first), then the
	/// coroutines that are due, then the destroys.
	/// </summary>
	public static class FrameLoop
	{
		internal static readonly List<Object> destroying = new List<Object>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		/// <summary>
		/// An empty scene at time zero, with Random at its seed.
		/// </summary>
		public static void Reset()
		{
			GameObject.all.ForEach(o => o.destroyed = true);
			GameObject.all.Clear();
			destroying.Clear();
			routines.Clear();
			Resources.assets.Clear();
			Input.fedTouches.Clear();
			Input.fedKeys.Clear();
			Application.quitRequested = false;
			Time.time = 0;
			Random.InitState(1);
		}

		public static void Step()
		{
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.update();
				}
			}
			foreach (var entry in routines.Where(r => r.due <= Time.time + 0.0001f).ToList())
			{
				routines.Remove(entry);
				if (entry.owner != null && entry.owner.gameObject.activeInHierarchy)
				{
					resume(entry.owner, entry.routine);
				}
			}
			foreach (Object obj in destroying.ToList())
			{
				if (obj is GameObject gameObject)
				{
					gameObject.destroyTree();
				}
				else if (obj is Component component)
				{
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}
			destroying.Clear();
		}

		internal static void resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
				routines.Add((owner, routine, Time.time + wait));
			}
		}
	}
}
