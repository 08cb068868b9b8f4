// Stand-in for Unity's audio: AudioClip and AudioSource keep their state and time advances while playing; nothing sounds.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip here lasts a fixed 60 seconds, unlike Unity, where length is read from the
        /// clip's audio data and cannot be set.
        /// </summary>
        public float length = 60f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        [NonSerialized] float startOffset;

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && Elapsed >= clip.length) playing = false;
                return playing;
            }
        }

        float Elapsed { get { return startOffset + (Time.time - startedAt) * pitch; } }

        public float time
        {
            get
            {
                if (!isPlaying) return startOffset;
                float t = Elapsed;
                return clip != null && loop && clip.length > 0 ? t % clip.length : t;
            }
            set { startOffset = value; startedAt = Time.time; }
        }

        public void Play() { playing = clip != null; startedAt = Time.time; }
        public void Stop() { playing = false; startOffset = 0; }
    }
}
