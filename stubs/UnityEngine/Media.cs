// Stand-in for the Unity engine: a plain replacement with only the members this project calls.
// Nothing is rendered or heard; sources keep their play position and one-shots on the host's clock.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates media and rendering classes: an audio source keeps a play position that the host
    /// advances, and ends its one-shots on unscaled time; particle systems and animations only hold
    /// a playing flag; renderers copy their materials on first read.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        float vol = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float position;

        /// <summary>The stand-in's own record of the one-shots still sounding: clip, volume, end (unscaled time).</summary>
        [NonSerialized] public readonly List<Tuple<AudioClip, float, float>> PlayingOneShots = new List<Tuple<AudioClip, float, float>>();

        public float volume
        {
            get { return vol; }
            set { vol = Mathf.Clamp01(value); }
        }

        public float time
        {
            get { return position; }
            set { position = clip ? Math.Max(0f, Math.Min(value, clip.length)) : 0f; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip;
            position = 0f;
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot)
            {
                PlayingOneShots.Add(Tuple.Create(oneShot, volumeScale, Time.unscaledTime + oneShot.length));
            }
        }

        internal void Advance(float seconds)
        {
            PlayingOneShots.RemoveAll(s => s.Item3 <= Time.unscaledTime);
            if (playing && gameObject.activeInHierarchy && enabled)
            {
                position += seconds;
                // A source that reaches the end of its clip always stops here, because this stub
                // has no loop setting, unlike Unity's AudioSource, whose loop property makes it
                // start again.
                if (position >= clip.length)
                {
                    Stop();
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;

        /// <summary>Like the engine, the first read gives this renderer its own copies of the materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = shared.Select(m => new Material(m)).ToArray();
                    instanced = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                instanced = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
