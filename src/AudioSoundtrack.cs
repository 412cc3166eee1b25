/*
 * Gives access to this GameObject's AudioSource, cached on first read, and keeps the object alive
 * across scene loads.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class AudioSoundtrack : MonoBehaviour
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


    void Start () 
    {
        // Passing the component keeps its whole GameObject, so playback carries on through scene
        // changes.
        DontDestroyOnLoad(this);
    }
	
    // Update is called once per frame
	void Update () {
	}
}
