using RektTransform;
using UnityEngine.UI;

/// <summary>
/// The table's chat panel: GameGUI.ChatButtonAction (a tap on a chat bubble) slides it in or out
/// with the chat screen sounds; its close button slides it out.
/// </summary>
public class ChatScreen : ScreenUI
{
    public Button CloseButton;

    public bool IsOpen
    {
        get { return Container != null && Container.gameObject.activeSelf; }
    }

    protected override void Awake()
    {
        base.Awake();
        if (CloseButton != null)
            CloseButton.onClick.AddListener(() => ExitViewport());
        // The panel starts closed until a chat bubble opens it.
        Hide();
    }

    protected override void SoundSetup()
    {
        if (Overlord.AudioData == null)
            return;
        AnimateIn_SoundKey = Overlord.AudioData.ChatScreen_AnimateIn_SoundKey;
        AnimateOut_SoundKey = Overlord.AudioData.ChatScreen_AnimateOut_SoundKey;
    }
}
