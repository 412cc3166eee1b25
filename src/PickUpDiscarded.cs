using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PickUpDiscarded : MonoBehaviour, IPointerClickHandler {
    [HideInInspector]
    public bool PointerDown;
    PieceScript _pieceScript;
    public PieceScript PieceScript {
        get {
            return _pieceScript;
        }

        set {
            _pieceScript = value;
        }
    }

    public Action<PieceScript> OnClick;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Passes the stored piece to OnClick, which may be null when no PieceScript was set; with no
    /// listener the click does nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        Util.Log("Wants To Break!");
        if (OnClick != null) {
            OnClick(PieceScript);
        }
    }

}
