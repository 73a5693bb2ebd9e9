using UnityEngine;

/// <summary>
/// Moves its AudioSource's volume from From to To over FadeTime seconds of real time (the shop
/// freezes game time), then stops the source if StopOnEnd is set and removes itself.
/// </summary>
public class AudioFader : MonoBehaviour
{
    public float From;
    public float To;
    public float FadeTime;
    public bool StopOnEnd;
    private float elapsed;
    private AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        source.volume = Mathf.Lerp(From, To, elapsed / FadeTime);
        if (elapsed >= FadeTime)
        {
            if (StopOnEnd)
            {
                source.Stop();
            }
            Destroy(this);
        }
    }
}
