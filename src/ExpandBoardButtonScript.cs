/*
 * A board button whose click asks GameGUI to expand or shrink the board and plays the tap sound.
 * It can also point its arrow image up or down. The pointer and drag callbacks only record state:
 * starting a drag sets Dragging, which in turn clears Pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExpandBoardButtonScript : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

    public Image ButtonArrowImage;
    bool _pressed;
    public bool Pressed {
        get {
            return _pressed;
        }
        set {
            _pressed = value;
        }
    }

    bool _dragging;
    public bool Dragging {
        get {
            return _dragging;
        }

        // Any assignment to Dragging, whether true or false, also resets Pressed to false.
        set {
            _dragging = value;
            Pressed = false;
        }
    }

    private RectTransform _rect;
    public RectTransform RectTransform {
        get {
            // The component is looked up on the first read and then cached; assigning a value
            // replaces the cached one.
            if (_rect == null) {
                _rect = GetComponent<RectTransform>();
            }
            return _rect;
        }
        set {
            _rect = value;
        }
    }


    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void OnBeginDrag(PointerEventData eventData) {
        Dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData) {
    }

    private RectTransform GetBoardRectTransform() {
        return GameGUI.Instance.GetBoardRectTransform();
    }

    public void OnDrag(PointerEventData eventData) {
    }

    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnPointerUp(PointerEventData eventData) {
    }

    void Log(object obj) {
        Util.Log("ExpandBoardButton: " + obj);
    }

    public void OnPointerClick(PointerEventData eventData) {
        GameGUI.Instance.DragExpandShrink();
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    public void RotateDownward() {
        // The arrow points down after a -180 degree turn around Z, and RotateUpward returns it to
        // 0.
        Util.Rotate(ButtonArrowImage.transform, new Vector3(0, 0, -180));
    }

    public void RotateUpward() {
        Util.Rotate(ButtonArrowImage.transform, new Vector3(0, 0, 0));
    }
}
