using System;
using RektTransform;

/// <summary>
/// The lobby shown after login, holding the scroll area of rooms and lobby buttons.
/// </summary>
public class LobbyScreenUI : ScreenUI
{
    public LobbyScrollArea LobbyScrollArea;

    protected override void SoundSetup()
    {
        base.SoundSetup();
        if (Overlord.AudioData != null)
        {
            AnimateIn_SoundKey = Overlord.AudioData.RoomsScreen_AnimateIn_SoundKey;
            AnimateOut_SoundKey = Overlord.AudioData.RoomsScreen_AnimateOut_SoundKey;
        }
    }

    /// <summary>
    /// Once shown, the scroll area lines its buttons up again for the ones now visible.
    /// </summary>
    public override void EnterViewport(Action completeAction = null)
    {
        base.EnterViewport(completeAction);
        LobbyScrollArea.ResetButtons();
    }
}
