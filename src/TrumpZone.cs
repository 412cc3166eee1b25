/*
 * Shows the trump piece. Clicking the button on ImagesContainer, or the zone itself through its
 * pointer-click handler, sends a pick-up-trump request to GameGUI. SetTrump and GetTrumpPieceCode
 * only store and read the piece code on the shown piece.
 */
using DG.Tweening;
using RektTransform;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrumpZone : MonoBehaviour, IPointerClickHandler
{
    public RectTransform ImagesContainer, TextsContainer;
    public PieceScript TrumpGamePiece;
    private Button _buttonComponent;

    public Button ButtonComponent {
        get {
            if (_buttonComponent == null) {
                _buttonComponent = ImagesContainer.GetComponent<Button>();
            }
            return _buttonComponent;
        }
        set { _buttonComponent = value; }
    }

    void Awake()
    {
        // The trump piece's image stops catching raycasts, so clicks on it are not blocked by that
        // image.
        TrumpGamePiece.ImageComponent.raycastTarget = false;
        ButtonComponent.onClick.AddListener(CallPickUpTrump);
    }

    public void CallPickUpTrump()
    {
        Util.Log("Pick Up Trump Clicked! piece: " + Util.LogCardNumberAndColor(TrumpGamePiece.PieceCode));
        GameGUI.Instance.SendRequestPickUpTrump();
    }

    public void SetTrump(int TrumpPieceCode)
    {
        TrumpGamePiece.PieceCode = TrumpPieceCode;
    }

    public int GetTrumpPieceCode()
    {
        return TrumpGamePiece.PieceCode;
    }

    public void Hide()
    {
        Util.HideObject(ImagesContainer.gameObject);
        Util.HideObject(TextsContainer.gameObject);
    }

    public void Show()
    {
        Util.ShowObject(ImagesContainer.gameObject);
        Util.ShowObject(TextsContainer.gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Sends the same request as the button click.
        CallPickUpTrump();
    }

    public void AnimateVertical(float toPosition, float defaultAnimSpeed)
    {
        ImagesContainer.DOAnchorPosY(toPosition, defaultAnimSpeed).SetEase(Ease.InOutQuint);
        TextsContainer.DOAnchorPosY(toPosition, defaultAnimSpeed).SetEase(Ease.InOutQuint);
	}
}
