using UnityEngine;

/// <summary>
/// A button in the lobby scroll area: LobbyScrollArea numbers the visible ones, cancels pending
/// presses and brings the focused one forward while the others go back.
/// </summary>
public interface ITweenedScrollButton
{
    void SetIndexPositionInScrollArea(int i);

    void SetPointerDownFalse();

    void SendForward();

    void SendBackward();

    GameObject GetGameObject();
}
