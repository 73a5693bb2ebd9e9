/*
 * Keeps one music track at a time as a child CustomMusicSource. A single instance persists across
 * scenes and loads its clips from the Resources folders "Music", "Music/Menu" and "Music/Game".
 * Play only stops the current track. When the faded-out track reports through OnTrackEnd, the next
 * random clip for the current mode starts, unless CustomMode is set. HandleNewSceneEvent picks the
 * menu or game mode based on whether a UIMenu exists, and restarts the music when the mode
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Instance;
    public GameObject TrackPrefab;

    public bool CustomMode = false;
    public bool OnEndStop = false;
    public bool OnPauseWait = false;

    List<AudioClip> all_music;
    List<AudioClip> menu_music;
    List<AudioClip> game_music;

    private enum MusicMode
    {
        None,
        Menu,
        Game
    };
    MusicMode mode = MusicMode.None;
    public CustomMusicSource current_track = null;
    public float Volume = 1.0f;

    [System.Obsolete("Use UserSettings.MusicEnabled instead")]
	public static bool IsAvailable{
		get{
			return UserSettings.MusicEnabled;
		}
	}

    [System.Obsolete("Use UserSettings.MusicEnabled instead")]
    public static bool Enabled
    {
        get
        {
            return UserSettings.MusicEnabled;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Init()
    {
        Instance = this;
        // DontDestroyOnLoad applies only to root objects, so the player is detached from any
        // parent first.
        transform.parent = null;
        DontDestroyOnLoad(this);

        LoadSounds();
        mode = MusicMode.Menu;
    }

    public void HandleNewSceneEvent()
    {
        // Scene index 0 leaves the mode and the music as they are.
        if (Application.loadedLevel == 0)
        {
            return;
        }
        MusicMode old = mode;

        if (UIMenu.Instance != null)
        {
            mode = MusicMode.Menu;
        }
        else
        {
            mode = MusicMode.Game;
        }
        if (mode != old)
            Play();
    }

    void HandleStartEvent()
    {
        if (current_track == null || !current_track.GetComponent<AudioSource>().isPlaying)
            Play();
    }

    void Start()
    {
        if (!CustomMode)
        {
            Play();
        }
    }

    public void Play(AudioClip clip)
    {
        // The new clip starts at once while the old one fades out. The old track's later
        // OnTrackEnd is ignored because current_track already points to the new one.
        if (current_track != null)
            current_track.Stop();
        PlayClip(clip);
    }

    void Play()
    {

        // Switching tracks takes two steps: this stops the current track, and OnTrackEnd starts
        // the next one after the fade-out.
        if (current_track != null)
        {
            current_track.Stop();
        }
        else
        {
            AudioClip clip = GetClip();
            // With no clip available, nothing plays and current_track stays null.
            if (clip)
            {
                PlayClip(clip);
            }
        }
    }

    void PlayClip(AudioClip clip)
    {
        GameObject track = Instantiate(TrackPrefab, transform.position, transform.rotation);
        track.transform.parent = transform;
        track.name = clip.name;

        // TrackPrefab must carry a CustomMusicSource. Clip and MaxVolume are set before its Start
        // runs.
        current_track = track.GetComponent<CustomMusicSource>();
        current_track.Clip = clip;
        current_track.MaxVolume = Volume*UserSettings.MusicVolume;
    }

    AudioClip GetClip()
    {
        // The mode lists are used if either subfolder has clips. With 3 menu clips and 0 game
        // clips, Game mode gets null and stays silent.
        if (game_music.Count > 0 || menu_music.Count > 0)
        {
            if (mode == MusicMode.Menu)
            {
                return GetRandomClip(menu_music);
            }
            else if (mode == MusicMode.Game)
            {
                return GetRandomClip(game_music);
            }
            else
            {
                return GetRandomClip(all_music);
            }
        }
        else
        {
            return GetRandomClip(all_music);
        }
    }

    AudioClip GetRandomClip(List<AudioClip> clips)
    {
        if (clips.Count > 0)
        {
            // The integer Range excludes its maximum, so indices run from 0 to Count-1.
            return clips[UnityEngine.Random.Range(0, clips.Count)];
        }
        else
            return null;
    }

    public void OnTrackEnd(CustomMusicSource source)
    {
        // A track that was replaced by Play(clip) ends on its own and starts nothing.
        if (source != current_track)
            return;
        current_track = null;

        if (!CustomMode)
        {
            Play();
        }
    }

    void LoadSounds()
    {
        // Each list is filled only once. Every asset is cast to AudioClip, so any other asset type
        // in these folders throws InvalidCastException.
        if (all_music == null)
        {
            all_music = new List<AudioClip>();
            Object[] clips = Resources.LoadAll("Music");
            foreach (var o in clips)
            {
                AudioClip clip = (AudioClip)o;
                all_music.Add(clip);
            }
        }


        if (menu_music == null)
        {
            menu_music = new List<AudioClip>();
            Object[] clips = Resources.LoadAll("Music/Menu");
            foreach (var o in clips)
            {
                AudioClip clip = (AudioClip)o;
                menu_music.Add(clip);
            }
        }

        if (game_music == null)
        {
            game_music = new List<AudioClip>();
            Object[] clips = Resources.LoadAll("Music/Game");
            foreach (var o in clips)
            {
                AudioClip clip = (AudioClip)o;
                game_music.Add(clip);
            }
        }
    }

}
