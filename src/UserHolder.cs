using UnityEngine;

/// <summary>
/// A seat at the table; ScreenIndex is the seat's screen_index, which names the seat to the server
/// (a steal names the owner of the meld it goes to this way).
/// </summary>
public class UserHolder : MonoBehaviour
{
    public int ScreenIndex;
}
