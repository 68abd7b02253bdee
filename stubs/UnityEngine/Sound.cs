// Stand-in for the sound device, behind Unity's AudioSource and AudioClip: nothing is heard, an
// audio source prints what it would play or stop.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        bool mPlaying;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>
        /// Stays true from Play until Stop, unlike Unity, where it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            mPlaying = true;
            if (!mute)
            {
                Console.WriteLine("[sound] play " + clip.name + (loop ? " (loop)" : ""));
            }
        }

        public void Stop()
        {
            if (mPlaying && !mute && clip != null)
            {
                Console.WriteLine("[sound] stop " + clip.name);
            }
            mPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && !mute)
            {
                Console.WriteLine("[sound] play " + clip.name);
            }
        }
    }
}
