/*
 * Keeps two global audio channels, sound effects ("streams") and music, each with an enabled flag
 * and a volume. Init loads both from PlayerPrefs, and every setter writes the new value back.
 * Sources started through PlayStream or PlayMusic go into per-channel lists, so later volume,
 * enable and pause calls reach each of them until StopStream or StopMusic drops them. A source's
 * effective volume is the stored volume times 1 or 0 from the enabled flag, so muting keeps the
 * chosen level. Init must run before any call that touches the lists, because they are null until
 * then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    /// <summary>
    /// Sources started by PlayStream and not yet stopped; each appears at most once because
    /// AddStream checks Contains first.
    /// </summary>
    static List<AudioSource> streams;
    static List<AudioSource> musics;

    /// <summary>
    /// These defaults stay in force when PlayerPrefs holds no saved key.
    /// </summary>
    static bool sounds_enabled = true;
    static bool music_enabled = true;

    static float sounds_volume = 1f;
    static float music_volume = 1f;


    public static void Init()
    {
        // Flags are stored as ints, and only 1 reads as enabled, so any other saved value means
        // disabled.
        if (PlayerPrefs.HasKey("music_enabled"))
        {
            music_enabled = (PlayerPrefs.GetInt("music_enabled") == 1);
        }
        if (PlayerPrefs.HasKey("sounds_enabled"))
        {
            sounds_enabled = (PlayerPrefs.GetInt("sounds_enabled") == 1);
        }
        if (PlayerPrefs.HasKey("music_volume"))
        {
            music_volume = PlayerPrefs.GetFloat("music_volume");
        }
        if (PlayerPrefs.HasKey("sounds_volume"))
        {
            sounds_volume = PlayerPrefs.GetFloat("sounds_volume");
        }

        // New lists replace any old ones, so sources tracked before a second Init no longer
        // receive volume or pause changes.
        streams = new List<AudioSource>();
        musics = new List<AudioSource>();
    }

    public static void Release()
    {
        ReleaseSources(streams);
        ReleaseSources(musics);
    }

    /// <summary>
    /// Stops every source in the list and then empties it; the AudioSource components themselves
    /// remain.
    /// </summary>
    static void ReleaseSources(List<AudioSource> sources)
    {
        foreach (AudioSource source in sources)
        {
            source.Stop();
        }
        sources.Clear();
    }

    public static bool IsSoundsEnabled()
    {
        return sounds_enabled;
    }

    public static bool IsMusicEnabled()
    {
        return music_enabled;
    }

    /// <summary>
    /// Re-applying the stored volume mutes or unmutes tracked streams at once: with volume 0.8,
    /// disabling sets each stream to 0.8 * 0 = 0, and enabling restores 0.8.
    /// </summary>
    public static void EnableSounds(bool enable)
    {
        sounds_enabled = enable;
        SetSoundsVolume(sounds_volume);
        PlayerPrefs.SetInt("sounds_enabled", enable ? 1 : 0);
    }

    public static void EnableMusic(bool enable)
    {
        music_enabled = enable;
        SetMusicVolume(music_volume);
        PlayerPrefs.SetInt("music_enabled", enable ? 1 : 0);
    }

    public static void SetSoundsVolume(float volume = 1f)
    {
        // The stored and saved value ignores the enabled flag; only the value pushed to the
        // sources is multiplied by it.
        sounds_volume = volume;
        SetVolume(streams, sounds_volume * (sounds_enabled ? 1 : 0));
        PlayerPrefs.SetFloat("sounds_volume", volume);
    }

    public static void SetMusicVolume(float volume = 1f)
    {
        music_volume = volume;
        SetVolume(musics, music_volume * (music_enabled ? 1 : 0));
        PlayerPrefs.SetFloat("music_volume", volume);
    }

    /// <summary>
    /// The enabled flag only affects unpausing; pausing applies to every source.
    /// </summary>
    static void PauseSources(List<AudioSource> sources, bool pause, bool enabled)
    {
        foreach (AudioSource source in sources)
        {
            // Unpausing resumes only when the channel is enabled, so a disabled channel stays
            // paused.
            if (pause)
            {
                source.Pause();
            }
            else if (enabled)
            {
                source.UnPause();
            }
        }
    }

    public static void PauseStreams(bool pause)
    {
        PauseSources(streams, pause, sounds_enabled);
    }

    public static void PauseMusics(bool pause)
    {
        PauseSources(musics, pause, music_enabled);
    }

    public static void Pause(bool pause)
    {
        PauseStreams(pause);
        PauseMusics(pause);
    }

    static void SetVolume(List<AudioSource> sources, float volume)
    {
        foreach (AudioSource source in sources)
        {
            source.volume = volume;
        }
    }

    /// <summary>
    /// Ignores a source that is already tracked, so replaying the same source adds no duplicate.
    /// </summary>
    static void AddStream(AudioSource stream)
    {
        if (!ExistsStream(stream))
        {
            streams.Add(stream);
        }
    }

    static bool ExistsStream(AudioSource stream)
    {
        return streams.Contains(stream);
    }

    static void RemoveStream(AudioSource stream)
    {
        if (ExistsStream(stream))
        {
            streams.Remove(stream);
        }
    }

    /// <summary>
    /// A null clip keeps whatever clip the source already holds. The volume is set before Play so
    /// the source starts at the channel level. Registering it afterwards lets later channel-wide
    /// calls reach it.
    /// </summary>
    public static void PlayStream(AudioSource stream, AudioClip clip = null, bool loop = false)
    {
        if (clip != null)
        {
            stream.clip = clip;
        }
        stream.loop = loop;
        stream.volume = sounds_volume * (sounds_enabled ? 1 : 0);
        stream.Play();

        AddStream(stream);
    }

    /// <summary>
    /// The source stays tracked, so a later PauseStreams(false) or Pause(false) resumes it along
    /// with the rest.
    /// </summary>
    public static void PauseStream(AudioSource stream)
    {
        stream.Pause();
    }

    /// <summary>
    /// Once removed, the source no longer follows volume, enable or pause changes.
    /// </summary>
    public static void StopStream(AudioSource stream)
    {
        stream.Stop();
        RemoveStream(stream);
    }

    static void AddMusic(AudioSource music)
    {
        if (!ExistsMusic(music))
        {
            musics.Add(music);
        }
    }

    static bool ExistsMusic(AudioSource music)
    {
        return musics.Contains(music);
    }

    static void RemoveMusic(AudioSource music)
    {
        if (ExistsMusic(music))
        {
            musics.Remove(music);
        }
    }

    /// <summary>
    /// Same flow as PlayStream, but loop defaults to true and the music channel's volume and flag
    /// apply.
    /// </summary>
    public static void PlayMusic(AudioSource music, AudioClip clip = null, bool loop = true)
    {
        if (clip != null)
        {
            music.clip = clip;
        }

        music.volume = music_volume * (music_enabled ? 1 : 0);
        music.loop = loop;
        music.Play();

        AddMusic(music);
    }

    public static void PauseMusic(AudioSource music)
    {
        music.Pause();
    }

    public static void StopMusic(AudioSource music)
    {
        music.Stop();
        RemoveMusic(music);
    }

    /// <summary>
    /// PlayClipAtPoint uses a temporary source that is never tracked, so later volume or pause
    /// calls don't reach it. Nothing plays while sounds are disabled, and the default point is the
    /// origin.
    /// </summary>
    public static void PlaySound(AudioClip clip, Vector3 point = new Vector3())
    {
        if (sounds_enabled) AudioSource.PlayClipAtPoint(clip, point, sounds_volume);
    }
}
