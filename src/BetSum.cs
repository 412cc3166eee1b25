using UnityEngine;

/// <summary>
/// The central bet display of the table; the table hides it when set to default.
/// </summary>
public class BetSum : MonoBehaviour
{
    public void Hide()
    {
        Util.HideObject(gameObject);
    }
}
