/*
 * Shows the draw pile. A text shows the count of remaining pieces, and stack images disappear as
 * the count drops. An arrow is animated only in the DRAW state. Clicking the pile sends a
 * pick-up-new request and plays the pickup sound.
 */
using DG.Tweening;
using RektTransform;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StackedPileZone : MonoBehaviour
{
    public RectTransform ImagesContainer, TextsContainer;
    public TextMeshProUGUI RemainingPiecesDisplay;
    public GameObject ArrowIndicator;
    private int _remainingPieces;
    private Button _buttonComponent;
    public Image[] StackImages;

    public int RemainingPieces {
        get { return _remainingPieces; }
        set {
            _remainingPieces = value;
            RemainingPiecesDisplay.SetText("{0}", _remainingPieces);

            // The thresholds add up. Example: at 30, Reorder(0) and Reorder(1) run, which hides
            // the last two images. At 10, all four run, so the array needs at least four images.
            // This setter never shows images again; ShowAllImages does that.
            if (StackImages.Length > 0) {
                if (_remainingPieces <= 70) {
                    Reorder(0);
                }
                if (_remainingPieces <= 42){
                    Reorder(1);
                }
                if (_remainingPieces <= 28){
                    Reorder(2);
                }
                if (_remainingPieces <= 14){
                    Reorder(3);
                }
            }
        }
    }

    public void Reorder(int index)
    {
        // Counts from the end of the array. Example: with 5 images, index 1 hides image 3, and the
        // count text moves onto that image's position.
        StackImages[StackImages.Length - (1+index)].gameObject.SetActive(false);
        RemainingPiecesDisplay.transform.position = StackImages[StackImages.Length - (1+index)].transform.position;
    }
    public void ShowAllImages()
    {
        for (int i = 0; i < StackImages.Length; i++)
        {
            StackImages[i].gameObject.SetActive(true);
        }
        RemainingPiecesDisplay.gameObject.SetActive(true);
        // The count text goes back onto the last image, matching a full pile.
        RemainingPiecesDisplay.transform.position = StackImages[StackImages.Length - 1].transform.position;
    }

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
        // The arrow starts hidden until the state becomes DRAW.
        StopAnimateArrow();
        ButtonComponent.onClick.AddListener(CallPickUpNew);
        EventManager.AddEventListener(EventManager.IN_GAME_STATE, OnInGameStateChange);
    }

    void Start()
    {
        
    }

    private void OnInGameStateChange(object stateObj) {
        var currState = (InGameStateHandler.InGameState)stateObj;
        if (currState == InGameStateHandler.InGameState.DRAW) {
            AnimateArrow();
        }
        else {
            StopAnimateArrow();
        }
    }

    [ContextMenu("AnimateArrow")]
    public void StopAnimateArrow()
    {
        Util.HideObject(ArrowIndicator);
        Util.KillTween(ArrowIndicator.transform);
    }

    [ContextMenu("AnimateArrow")]
    public void AnimateArrow()
    {
        Util.ShowObject(ArrowIndicator);
        // Places the arrow two arrow widths to the left of the count text.
        ArrowIndicator.transform.localPosition = new Vector3(RemainingPiecesDisplay.transform.localPosition.x - ((RectTransform)ArrowIndicator.transform).GetWidth() * 2, RemainingPiecesDisplay.transform.localPosition.y);
        // The offset is half the arrow width, scaled by the canvas x scale and pointing left.
        // Example: width 40 at scale 0.5 gives −10.
        Util.LoopMoveXBy(ArrowIndicator.transform, new Vector3(-(((RectTransform)ArrowIndicator.transform).GetWidth() * Overlord.Instance.MainGameCanvas.transform.localScale.x / 2), 0));
    }

    private void CallPickUpNew()
    {
        GameGUI.Instance.SendRequestPickUpNew();
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.CardOnPickupSoundKey);
    }

    public void Hide()
    {
        // Hiding also stops the arrow, so no tween keeps running on a hidden zone.
        StopAnimateArrow();
        Util.HideObject(ImagesContainer.gameObject);
        Util.HideObject(TextsContainer.gameObject);
    }

    public void Show()
    {
        Util.ShowObject(ImagesContainer.gameObject);
        Util.ShowObject(TextsContainer.gameObject);
    }

    public void AnimateVertical(float toPosition, float defaultAnimSpeed)
    {
        ImagesContainer.DOAnchorPosY(toPosition, defaultAnimSpeed).SetEase(Ease.InOutQuint);
        TextsContainer.DOAnchorPosY(toPosition, defaultAnimSpeed).SetEase(Ease.InOutQuint);
    }
}
