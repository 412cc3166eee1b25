using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A clickable object whose action is ButtonDelegate. A click plays the tap sound and runs the
/// action, unless a Button on the same object is not interactable.
/// </summary>
public class ButtonScript : MonoBehaviour, IPointerClickHandler
{
    public Action ButtonDelegate;

    private Button _button;
    private string _tapSoundKey;

    public virtual void Awake()
    {
        _button = GetComponent<Button>();
    }

    public virtual void Start()
    {
        // Read at Start, when Overlord has loaded the audio data.
        if (Overlord.AudioData != null)
            _tapSoundKey = Overlord.AudioData.Tap_SoundKey;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (_button != null && !_button.interactable)
            return;
        if (!string.IsNullOrEmpty(_tapSoundKey))
            LocalEventDispatcher.DispatchEvent_PlayOneShotSound(_tapSoundKey);
        if (ButtonDelegate != null)
            ButtonDelegate();
    }
}
