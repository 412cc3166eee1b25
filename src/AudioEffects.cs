/*
 * Exposes this GameObject's AudioSource, looking it up on first read and caching it; the setter
 * can swap in another source.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class AudioEffects : MonoBehaviour
{
    private AudioSource _audioSource;
    public AudioSource AudioSource
    {
        get
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }
            return _audioSource;
        }
        set { _audioSource = value; }
    }
}
