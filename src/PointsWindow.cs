using UnityEngine;

/// <summary>
/// The points display beside a meld zone, shown and hidden with it.
/// </summary>
public class PointsWindow : MonoBehaviour
{
    public void Show()
    {
        Util.ShowObject(gameObject);
    }

    public void Hide()
    {
        Util.HideObject(gameObject);
    }
}
