// Stand-in for the Unity engine's built-in components. Nothing is rendered or played: sprites are
// names, an Animator records its triggers, the camera only maps points, and the audio device
// prints one line for each sound that starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
		public Color color = Color.white;
	}

	public abstract class Collider2D : Behaviour
	{
		public abstract bool OverlapPoint(Vector2 point);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>
		/// The box times the world scale, so an object scaled to zero holds no point.
		/// </summary>
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 scale = transform.lossyScale, center = transform.position;
			return Math.Abs(point.x - center.x) < Math.Abs(size.x * scale.x) / 2
				&& Math.Abs(point.y - center.y) < Math.Abs(size.y * scale.y) / 2;
		}
	}

	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name)
		{
			if (!triggers.Contains(name))
			{
				triggers.Add(name);
			}
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}
	}

	/// <summary>
	/// Orthographic: size 5 is half the screen's height in world units.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

		float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			return transform.position + new Vector3((point.x - Screen.width / 2f) / pixelsPerUnit, (point.y - Screen.height / 2f) / pixelsPerUnit, point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 offset = point - transform.position;
			return new Vector3(offset.x * pixelsPerUnit + Screen.width / 2f, offset.y * pixelsPerUnit + Screen.height / 2f, offset.z);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		bool paused;
		float startTime;

		/// <summary>
		/// A clip that does not loop ends after its length.
		/// </summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time < startTime + clip.length); }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startTime = Time.time;
			if (clip != null)
			{
				hear(clip, volume, loop);
			}
		}

		/// <summary>
		/// Keeps the point reached, so UnPause goes on from there; a stopped or finished source
		/// stays stopped.
		/// </summary>
		public void Pause()
		{
			if (isPlaying)
			{
				paused = true;
				startTime = Time.time - startTime;
			}
			playing = false;
		}

		public void UnPause()
		{
			if (paused)
			{
				playing = true;
				paused = false;
				startTime = Time.time - startTime;
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			hear(clip, volume, false);
		}

		static void hear(AudioClip clip, float volume, bool loop)
		{
			Console.WriteLine(FormattableString.Invariant($"sound: {clip.name} at volume {volume:0.##}{(loop ? ", looping" : "")}"));
		}
	}
}
