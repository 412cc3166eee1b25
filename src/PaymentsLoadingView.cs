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

    /// <summary>
    /// Hidden until a payment runs: PAYMENTS_LOADING_TOGGLE shows it with true and hides it with false.
    /// </summary>
    void Start() {
        EventManager.AddEventListener(EventManager.PAYMENTS_LOADING_TOGGLE, OnPaymentsLoadingToggle);
        gameObject.SetActive(false);
    }

    void OnPaymentsLoadingToggle(object show) {
        gameObject.SetActive((bool)show);
    }

    void Update() {

    }
}
