/*
 * Plays the tap sound once per press, when the pointer is released or when it leaves the object.
 * The sound plays only if the type is ONE_SHOT.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlaySoundScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    bool pressed;
    public AudioManager.SoundType SoundTypeToBePlayed;
    internal string SoundKey = string.Empty;

    private void Awake()
    {
        // The tap key replaces any key set before Awake.
        SoundKey = Overlord.AudioData.Tap_SoundKey;
    }

    public void OnPointerClick()
    {
        if (SoundTypeToBePlayed == AudioManager.SoundType.ONE_SHOT)
        {
            PlaySoundClip(SoundKey);
        }
    }

    public void PlaySoundClip(string soundKey)
    {
        Util.Log("PlaySoundScript PlaySoundClip: index: ( " +soundKey + " - " + soundKey.ToUpper()+" ) type: "+SoundTypeToBePlayed.ToString());
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(soundKey);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    void CheckPressed()
    {
        // Clearing the flag makes a press that leaves and then releases play the sound only once.
        if (pressed) {
            pressed = false;
            OnPointerClick();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        CheckPressed();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CheckPressed();
    }
}
