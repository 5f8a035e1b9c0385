using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The playground's audio sources and the voices of the current language. Clips load by name from
/// Resources, under "Sounds/LANGUAGE/" when localized.
/// </summary>
public class LanguageAudio : MonoBehaviour
{
	public static LanguageAudio Instance;

	public List<AudioSource> Environment;
	public List<AudioSource> LevelBG;
	public AudioSource ClaraCrying;
	public AudioSource ClaraVoice;

	string language;
	Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Takes the current language for the clips loaded from now on.
	/// </summary>
	public void Init()
	{
		language = Languages.Instance.language;
	}

	/// <summary>
	/// Lets go of the loaded clips; sources that play them go on.
	/// </summary>
	public void ReleaseLanguageSounds()
	{
		sounds.Clear();
	}

	public void LoadSoundByName(string name, bool localized)
	{
		sounds[name] = Resources.Load<AudioClip>("Sounds/" + (localized ? language + "/" : "") + name);
	}

	/// <summary>
	/// A name that was not loaded before is loaded now.
	/// </summary>
	public AudioClip GetSoundByName(string name, bool localized)
	{
		if(!sounds.ContainsKey(name))
		{
			LoadSoundByName(name, localized);
		}
		return sounds[name];
	}

	/// <summary>
	/// A source of the group that is not playing; when all are busy, a new one joins the group.
	/// </summary>
	public AudioSource getFreeAudiosource(List<AudioSource> sources)
	{
		foreach(AudioSource source in sources)
		{
			if(!source.isPlaying)
			{
				return source;
			}
		}
		AudioSource added = gameObject.AddComponent<AudioSource>();
		sources.Add(added);
		return added;
	}
}
