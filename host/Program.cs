// The engine host's part: starts the game, runs its frames and turns commands from standard input
// into touches, keys, time and animation events. Settings last in playerprefs.txt.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// The first argument, when given, names the settings file; otherwise playerprefs.txt
			// in the working directory is used.
			PlayerPrefs.UseFile(args.Length > 0 ? args[0] : "playerprefs.txt");
			Scene.Build();
			string line;
			// Commands run until input ends or the game asks to quit, and the settings are saved
			// once more after the loop.
			while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			{
				Run(line);
			}
			PlayerPrefs.Save();
			return 0;
		}

		/// <summary>
		/// One command: tap NAME, drag NAME TARGET, back, wait SECONDS, event NAME METHOD [ARG], show.
		/// </summary>
		public static void Run(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			// Words after the command are object names: two for drag, none for wait, one
			// otherwise, and every one must be found active before anything runs. For "drag Piece0
			// Slot0" both objects are looked up; for "back" or "show" the list is empty and target
			// stays null.
			string[] names = words[0] == "wait" ? new string[0] : words.Skip(1).Take(words[0] == "drag" ? 2 : 1).ToArray();
			GameObject[] named = names.Select(GameObject.Find).ToArray();
			int missing = Array.IndexOf(named, null);
			if (missing >= 0)
			{
				Console.WriteLine("no active object named " + names[missing]);
				return;
			}
			GameObject target = named.FirstOrDefault();
			switch (words[0])
			{
				case "tap":
					Finger(target.transform.position, TouchPhase.Began);
					Finger(target.transform.position, TouchPhase.Ended);
					break;
				case "drag":
					Vector3 from = target.transform.position, to = named[1].transform.position;
					Finger(from, TouchPhase.Began);
					// Ten moved frames at step/10 of the way, 0.1 to 1.0, so the last one already
					// sits on the target; with Began and Ended a drag runs twelve frames.
					for (int step = 1; step <= 10; step++)
					{
						Finger(Vector3.LerpUnclamped(from, to, step / 10f), TouchPhase.Moved);
					}
					Finger(to, TouchPhase.Ended);
					break;
				case "back":
					// The key is fed for one frame only.
					Input.fedKeys.Add(KeyCode.Escape);
					Frame();
					Input.fedKeys.Clear();
					break;
				case "wait":
					// Seconds become whole frames of Time.deltaTime: if deltaTime were 0.02, "wait
					// 1.5" runs 75 frames. Math.Round rounds halves to even, so 0.01 seconds gives
					// 0.5 and runs none.
					int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
					for (int i = 0; i < frames && !Application.quitRequested; i++)
					{
						Frame();
					}
					break;
				case "event":
					target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}

		static void Finger(Vector3 world, TouchPhase phase)
		{
			// The touch is given in screen pixels, as a real one would be, and lasts for just this
			// frame.
			Input.fedTouches.Add(new Touch { position = Camera.main.WorldToScreenPoint(world), phase = phase });
			Frame();
			Input.fedTouches.Clear();
		}

		static void Frame()
		{
			if (!Application.quitRequested)
			{
				FrameLoop.Step();
			}
		}

		/// <summary>
		/// The renderer's stand-in: a line a visible sprite, back to front.
		/// </summary>
		static void Show()
		{
			// Only sprites with a nonzero scale on both axes count as visible; lower sorting
			// orders print first and, within one order, larger z, the farther side, comes first.
			var visible = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
				.Where(r => r.sprite != null && r.transform.lossyScale.x != 0 && r.transform.lossyScale.y != 0)
				.OrderBy(r => r.sortingOrder).ThenByDescending(r => r.transform.position.z);
			foreach (SpriteRenderer r in visible)
			{
				Console.WriteLine(FormattableString.Invariant($"{r.name} in {r.transform.parent?.name ?? "-"}: {r.sprite.name} at {r.transform.position} scale {r.transform.lossyScale} order {r.sortingOrder} alpha {r.color.a:0.##}"));
			}
		}
	}
}
