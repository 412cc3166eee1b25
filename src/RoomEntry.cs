using com.renredex.goxlib.model.rummymeld;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A lobby room; a click asks the game server to join it (REQ_ROOM_JOIN with the room id).
/// </summary>
public class RoomEntry : MonoBehaviour, IPointerClickHandler
{
    public int RoomId;

    public void CallClick()
    {
        Util.Log("RoomEntry: joining room " + RoomId);
        if (Overlord.AudioData != null)
            LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
        CReqdataRoomJoin request = new CReqdataRoomJoin();
        request.room_id = RoomId;
        Overlord.Instance.SendExtensionRequest(CReqdataRoomJoin.COMMAND_NAME, request.Pack());
    }

    /// <summary>
    /// The event system raises no click after a drag, so scrolling the list joins nothing.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        CallClick();
    }
}
