// Stand-in for DigitalRuby's SoundManager: plays one-shot sounds on an AudioSource.
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManager
    {
        public static void PlayOneShotSound(this AudioSource source, AudioClip clip)
        {
            source.PlayOneShot(clip);
        }
    }
}
