using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button that switches to a section (see SectionUI.AssignedButton); the section adds the
/// switch to its onClick.
/// </summary>
[RequireComponent(typeof(Button))]
public class BtnGoToSectionUI : MonoBehaviour
{
    private Button _buttonComponent;

    public Button ButtonComponent
    {
        get
        {
            if (_buttonComponent == null)
                _buttonComponent = GetComponent<Button>();
            return _buttonComponent;
        }
        set { _buttonComponent = value; }
    }
}
