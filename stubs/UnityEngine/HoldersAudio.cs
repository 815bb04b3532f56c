// Stand-in for Unity's audio holders (AudioSource, AudioClip): a play call records what plays; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        private bool playing;

        // The clips started with PlayOneShot, in order.
        internal readonly List<AudioClip> oneShots = new List<AudioClip>();

        // Playing from Play until Stop (a clip has no length here); nothing plays without a clip.
        public bool isPlaying { get { return playing && clip != null; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
    }
}
