/*
 * Plays one music clip on the required AudioSource, fading it in at start and out near the clip's
 * end, and follows the user's music settings. Start assigns the clip, sets the start fade,
 * subscribes to the UserSettings events and, if music is disabled, mutes the track and marks it as
 * waiting. Update starts the end fade once playback enters the last FadeTime seconds. When the
 * source has stopped and the track is not waiting, Update reports to MusicPlayer.OnTrackEnd and
 * destroys the GameObject. Pause and Resume keep and restore the play position in wait_time, and
 * once Stop is called they do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CustomMusicSource : MonoBehaviour
{
    /// <summary>
    /// Read only from Start on, so it can be set right after Instantiate, as MusicPlayer.PlayClip
    /// does.
    /// </summary>
    public AudioClip Clip;
    public bool Fade = true;
    public bool DestroyOnEnd = true;
    /// <summary>
    /// While true the track counts as paused: its volume stays at zero and Update will not destroy
    /// it even if the source stops.
    /// </summary>
    public bool Wait;
    public float MaxVolume = 1f;
    public float FadeTime = 1.5f;
    private AudioSource source;
    private AudioFader fader;
    /// <summary>
    /// Position to resume from. With Fade it is set FadeTime past the pause point, so pausing at
    /// 10s with FadeTime 1.5 resumes at 11.5s.
    /// </summary>
    private float wait_time;
    /// <summary>
    /// Set only by Stop and never cleared, so the track can no longer be paused or resumed.
    /// </summary>
    private bool stop;

    // Use this for initialization
    void Start()
    {
        SetSource();
        SetStartFade();

        UserSettings.MusicChanged += HandleMusicChanged;
        UserSettings.MusicVolumeChanged += HandleMusicVolumeChanged;

        // HandleMusicVolumeChanged reads MusicPlayer.Instance, so the settings volume is applied
        // only when a player exists.
        if (MusicPlayer.Instance)
        {
            if (!UserSettings.MusicEnabled)
            {
                // The start fade is turned off at once, since Destroy waits for the end of the frame.
                if (fader)
                {
                    fader.enabled = false;
                    Destroy(fader);
                }
                source.volume = 0;
                // wait_time is still 0 here, so a later resume starts the clip from the beginning.
                Wait = true;
            }
                
            HandleMusicVolumeChanged();
        }
        // The track plays even when muted, and Wait keeps it alive until music is enabled again.
        source.Play();
    }

    void HandleMusicVolumeChanged()
    {
        // Example: MusicVolume 0.5 with player Volume 0.8 gives 0.4; MaxVolume follows so later
        // fades reach the new level. A waiting (muted) track stays silent until it resumes.
        MaxVolume = UserSettings.MusicVolume * MusicPlayer.Instance.Volume;
        if (!Wait)
            source.volume = MaxVolume;
    }

    void OnDestroy()
    {
        UserSettings.MusicChanged -= HandleMusicChanged;
        UserSettings.MusicVolumeChanged -= HandleMusicVolumeChanged;
    }

    void HandlePauseEvent()
    {
        if (UIGameMenu.Instance != null && UIGameMenu.Instance.State == UIGameMenu.UIGameMenuState.Pause)
        {
        }
    }

    void HandleResumeEvent()
    {
        if (UIGameMenu.Instance!=null)
        {
            if (UIGameMenu.Instance.State == UIGameMenu.UIGameMenuState.Menu)
            {
				// In the menu the volume is reapplied at once, but the track is resumed only if it
				// was waiting.
				source.volume = MaxVolume = UserSettings.MusicVolume * MusicPlayer.Instance.Volume;
                if (Wait)
                    Resume();
            }
        }
        else
        {
            // With no game menu the track always resumes.
            Resume();
        }
    }

    void HandleEndEvent()
    {
        if (UIGameMenu.Instance != null)
        {
            Stop();
        }
    }

    /// <summary>
    /// Enabling music jumps straight back to full volume with no fade; disabling pauses only a
    /// track that is not already waiting.
    /// </summary>
    void HandleMusicChanged()
    {
        if (UserSettings.MusicEnabled)
        {
            if (Wait)
                ForceResume();
        }
        else
        {
            if (!Wait)
                Pause();
        }
    }

    void SetSource()
    {
        source = GetComponent<AudioSource>();
        source.clip = Clip;
    }

    void SetStartFade()
    {
        if (Fade)
        {
            SetFader(0, MaxVolume);
        }
        else
        {
            source.volume = MaxVolume;
        }
    }

    void Update()
    {
        if (!fader)
        {
            // End fade trigger: for a 120s clip with FadeTime 1.5 it fires once time passes
            // 118.5s. It is skipped while any fader exists, so it cannot cut into the start fade.
            if (source.time > Clip.length - (Fade ? FadeTime : 0))
            {
                SetEndFade();
            }
        }

        // Stop clears Wait, so a stopped track always reaches this cleanup.
        if (!source.isPlaying && !Wait)
        {
            if (MusicPlayer.Instance)
            {
                MusicPlayer.Instance.OnTrackEnd(this);
            }
            Destroy(gameObject);
        }

        // In the menu the volume follows the settings, except during a fade or while waiting.
        if (UIMenu.Instance && !fader)
        {
            HandleMusicVolumeChanged();
        }
    }

    void SetEndFade()
    {
        if (Fade)
        {
            SetFader(source.volume, 0, true);
        }
        else
        {
            source.volume = 0;
            source.Stop();
        }
    }

    void SetFader(float from, float to, bool stop = false)
    {
        // Only one fader is kept; a new fade replaces the running one.
        if (fader)
            Destroy(fader);

        // Equal endpoints need no fader, e.g. fading out from volume 0 just stops the source when
        // asked to.
        if (from == to)
        {
            if (stop)
            {
                source.Stop();
            }
            return;
        }


        fader = gameObject.AddComponent<AudioFader>();
        fader.From = from;
        fader.To = to;
        fader.FadeTime = FadeTime;
        fader.StopOnEnd = stop;
    }

    void Pause()
    {
        if (stop) return;
        if (Fade)
        {
            SetFader(source.volume, 0);
            wait_time = source.time + FadeTime;
        }
        else
        {
            source.volume = 0;
            wait_time = source.time;
        }
        Wait = true;
    }

    void Resume()
    {
        if (stop) return;
        if (Fade)
        {
            SetFader(0, MaxVolume);
        }
        else
        {
            source.volume = MaxVolume;
        }
        // The clip jumps to the stored position so the muted part is skipped.
        source.time = wait_time;
        Wait = false;
    }

    /// <summary>
    /// Unlike Resume, there is no fade-in; the volume goes straight to MaxVolume.
    /// </summary>
    void ForceResume()
    {
        if (stop) return;
        source.volume = MaxVolume;
        source.time = wait_time;
        Wait = false;
    }

    public void Stop()
    {
        // Clearing Wait lets Update destroy the track once the end fade has stopped the source.
        Wait = false;
        stop = true;
        SetEndFade();
    }
}
