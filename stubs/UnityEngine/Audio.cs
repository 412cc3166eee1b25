// Stand-in for Unity's UnityEngine.AudioSource: nothing is heard; it keeps its clip, volume, pitch and loop flag, knows
// whether it is playing, and records every clip it plays in AudioSource.PlayedClips (for the host and tests).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played (Play and PlayOneShot), oldest first; Engine.Reset clears it.</summary>
        public static readonly List<AudioClip> PlayedClips = new List<AudioClip>();

        float _volume = 1f;
        [System.NonSerialized] bool _playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>Kept for the game's settings; sources here start only through Play.</summary>
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        /// <summary>From Play until Stop (the placeholder clips have no length to run out).</summary>
        public bool isPlaying { get { return _playing && clip != null; } }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            PlayedClips.Add(clip);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>Plays the clip once over whatever plays; the source's own clip and state stay.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) PlayedClips.Add(clip);
        }
    }
}
