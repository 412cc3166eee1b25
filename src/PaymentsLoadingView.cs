using DG.Tweening;
using UnityEngine;

public class PaymentsLoadingView : MonoBehaviour {

    RectTransform _rectTransform;

    public RectTransform RectTransform {
        get {
            if (_rectTransform == null) { _rectTransform = GetComponent<RectTransform>(); };
            return _rectTransform;
        }
        private set { _rectTransform = value; }
    }

    void Awake() {
        // Caches the RectTransform early; the getter still fills it lazily if read before Awake.
        RectTransform = GetComponent<RectTransform>();
    }

    void Start() {
    }

    void Update() {

    }
}
