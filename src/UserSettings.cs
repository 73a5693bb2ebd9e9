/*
 * Keeps the sound and music choices in static fields that ReadPrefs refills from PlayerPrefs, with
 * flags stored as the ints 1 or 0 and volumes as floats. Each setter updates its field, then
 * writes its own key. Only the two music setters raise an event, so code that follows the sound
 * settings reads the fields itself.
 */
using UnityEngine;

/// <summary>
/// Sound and music settings: on and at full volume until saved otherwise. Every change is saved at
/// once; music changes are announced to the playing tracks.
/// </summary>
public static class UserSettings
{
    public delegate void SettingsEvent();
    public static event SettingsEvent MusicChanged;
    public static event SettingsEvent MusicVolumeChanged;

    public static bool SoundEnabled = true;
    public static bool MusicEnabled = true;
    public static float SoundVolume = 1f;
    public static float MusicVolume = 1f;

    public static void ReadPrefs()
    {
        // Any stored value other than 1 reads as off, and a missing key reads as on.
        SoundEnabled = PlayerPrefsHelper.GetInt("SoundEnabled", 1) == 1;
        MusicEnabled = PlayerPrefsHelper.GetInt("MusicEnabled", 1) == 1;
        SoundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
    }

    public static void SetSoundEnabled(bool enabled)
    {
        SoundEnabled = enabled;
        PlayerPrefsHelper.SetInt("SoundEnabled", enabled ? 1 : 0);
    }

    public static void SetMusicEnabled(bool enabled)
    {
        MusicEnabled = enabled;
        PlayerPrefsHelper.SetInt("MusicEnabled", enabled ? 1 : 0);
        // The event is null while nothing has subscribed, and this check keeps an unwatched change
        // from throwing.
        if (MusicChanged != null)
        {
            MusicChanged();
        }
    }

    public static void SetSoundVolume(float volume)
    {
        SoundVolume = volume;
        PlayerPrefs.SetFloat("SoundVolume", volume);
    }

    public static void SetMusicVolume(float volume)
    {
        MusicVolume = volume;
        PlayerPrefs.SetFloat("MusicVolume", volume);
        if (MusicVolumeChanged != null)
        {
            MusicVolumeChanged();
        }
    }
}
