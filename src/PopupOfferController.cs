/*
 * Offer popup screen that runs the base ScreenUI setup in Awake and shows itself when Init is
 * called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RektTransform;

public class PopupOfferController : ScreenUI {
    public Button OfferWallButton;

    protected override void Awake() {
        base.Awake();
        Debug.Log("AWAKE popup offer controller");
    }

    public void Init() {
        Show();
        Debug.Log("PopupOffer Screen Init ");
    }

}
