/*
 * Plays sound effects by name or by clip. Every clip under Resources "Sounds" is loaded once into
 * a static dictionary keyed by clip name, which all instances share. A name with no exact key
 * falls back to a random key that contains it. 2D sounds play as one-shots on this object's
 * AudioSource, and 3D sounds spawn a copy of CustomSource at a position. All playback is skipped
 * when UserSettings.SoundEnabled is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour {

    public static SoundPlayer Instance;

    static Dictionary<string, AudioClip> sounds;
    public GameObject CustomSource;

    [System.Obsolete("Use UserSettings.SoundEnabled instead")]
    public static bool Enabled
    {
        get
        {
            return UserSettings.SoundEnabled;
        }
    }
    
    public float ClickVolume = 1f;

    void Awake()
    {
        // Each Awake overwrites Instance. The clips are loaded only by the first one, because the
        // dictionary is static.
        Instance = this;
        if (sounds == null)
        {
            sounds = new Dictionary<string, AudioClip>();
            LoadSounds();
        }
    }

    void LoadSounds()
    {
        Object[] clips = Resources.LoadAll("Sounds");
        foreach (var o in clips)
        {
            AudioClip clip = (AudioClip)o;
            // If two clips share a name, the first one loaded is kept.
            if (!sounds.ContainsKey(clip.name))
            {
                sounds.Add(clip.name, clip);
            }
        }
    }

    public void Play(AudioClip clip, float volume = 1f)
    {
        if (UserSettings.SoundEnabled)
        {
            // The caller's volume is scaled by the setting: 0.5 with SoundVolume 0.8 plays at 0.4.
            GetComponent<AudioSource>().PlayOneShot(clip, volume * UserSettings.SoundVolume);
        }
    }

    public void Play(string name, float volume = 1f)
    {
        if (!sounds.ContainsKey(name))
        {
            name = GetRandomSound(name);
        }
        if (sounds.ContainsKey(name))
        {
            Play(sounds[name], volume);
        }
    }

    public AudioSource Play3D(string name, Vector3 position, float volume = 1f, float spartial = 1f)
    {
        if (!sounds.ContainsKey(name))
        {
            name = GetRandomSound(name);
        }
        if (sounds.ContainsKey(name))
        {
            return Play3D(sounds[name], position, volume, spartial);
        }
        return null;
    }

    public AudioSource Play3D(AudioClip clip, Vector3 position, float volume = 1f, float spartial = 1f)
    {
        // Returns null when sound is disabled or no CustomSource prefab is set. The prefab must
        // carry both an AudioSource and a CustomAudioSource.
        if (UserSettings.SoundEnabled && CustomSource)
        {
            GameObject temp = Instantiate(CustomSource, position, Quaternion.identity);
            AudioSource ss = temp.GetComponent<AudioSource>();
            ss.clip = clip;
            ss.playOnAwake = true;
            CustomAudioSource css = temp.GetComponent<CustomAudioSource>();
            css.DestroyOnEnd = true;
            css.AutoPlay = true;
            return ss;
        }
        return null;
    }

    public void PlayClick()
    {
        Play("click", ClickVolume);
    }

    /// <summary>
    /// For "step" with keys "step1" and "step2", one of them is picked at random. If no key
    /// matches, the name comes back unchanged and the caller's ContainsKey check fails.
    /// </summary>
    static string GetRandomSound(string name)
    {
        List<string> sounds_names = new List<string>();
		foreach (var pair in sounds)
		{
			if (pair.Key.Contains(name))
			{
				sounds_names.Add(pair.Key);
			}
		}
		if (sounds_names.Count == 0)
			return name;
		return sounds_names[Random.Range(0, sounds_names.Count)];
	}

	public static AudioClip GetRandomClip(string name)
    {
        string sound_name = GetRandomSound(name);
        if (sounds.ContainsKey(sound_name))
        {
            return sounds[sound_name];
        }
        return null;
    }
}
