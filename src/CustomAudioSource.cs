using UnityEngine;

/// <summary>
/// A sound object of its own: plays its source at start when AutoPlay is set, and removes its
/// object once the source has stopped when DestroyOnEnd is set.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CustomAudioSource : MonoBehaviour
{
    public bool DestroyOnEnd;
    public bool AutoPlay;
    private AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
        if (AutoPlay)
        {
            source.Play();
        }
    }

    void Update()
    {
        if (DestroyOnEnd && !source.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
