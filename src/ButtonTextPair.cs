using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// A button and its label, which live in separate containers (images and texts), shown and hidden
/// together.
/// </summary>
[Serializable]
public class ButtonTextPair
{
    public Button ButtonComponent;
    public TextMeshProUGUI TextComponent;

    public void Show()
    {
        SetActive(true);
    }

    public void Hide()
    {
        SetActive(false);
    }

    private void SetActive(bool active)
    {
        if (ButtonComponent != null)
            ButtonComponent.gameObject.SetActive(active);
        if (TextComponent != null)
            TextComponent.gameObject.SetActive(active);
    }
}
