/*
 * Drives one piece's UI. Setting PieceCode refreshes its look: joker codes show JollyImage and
 * hide the text, and other codes set the number text, its color and the object name through Util
 * helpers. Component properties are looked up once and cached. Steal shows or hides an ownership
 * marker using sprites from Overlord.SpriteData. While WasBroken is true, the piece listens for
 * RESET_BROKEN_STATUS, and that event clears the flag. A click forwards MeldGroup to OnMeldClick
 * when the group has two or more pieces, and the tint methods also lock or unlock dragging.
 */
using System;
using System.Collections.Generic;
using SRF;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

using Image = UnityEngine.UI.Image;

/// <summary>
///   Code for the Pieces
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class PieceScript : MonoBehaviour, IPointerClickHandler {
    public Image StealOwnership;
    private StealType _stealType;

    [SerializeField]
    public Image JollyImage;

    [SerializeField]
    private Image _imageComponent;


    private int _pieceValue;
    public int PieceValueInt = -1;

    [SerializeField]
    private TextMeshProUGUI _textDisplay;

    [SerializeField]
    private LayoutElement _layoutElement;

    private bool _isDraggable;

    [SerializeField]
    private BoardRow _boardParent;

    [SerializeField]
    private MeldLine _meldLineParent;

    /// <summary>
    /// Backing value for FontSize; it is serialized, but Awake overwrites it with the default size.
    /// </summary>
    [SerializeField]
    public float _fontSize;

    [SerializeField]
    public TextMeshProUGUI TextDisplay;

    private List<PieceScript> _meldGroup;

    private Vector3 _lastPosition;

    /// <summary>
    ///   Passes the MelGroup declared inside PieceScript instance when it has one
    /// </summary>
    public Action<List<PieceScript>> OnMeldClick;

    [SerializeField]
    private RectTransform _rectTransform;

    [SerializeField]
    private ReorderableListElement _reorderableListElement;

    /// <summary>
    /// Holds the scale from before ScaleDown so ResetScale can restore it.
    /// </summary>
    public Vector3 _tempScale = Vector3.one;

    public int Index;
    private int _pieceColor;
    private int _pieceCode;
    private PickUpDiscarded _pickUpDiscarded;
    private bool _wasBroken;
    /// <summary>
    /// Set only by ScaleDown, so ResetScale does nothing unless a scale-down happened first.
    /// </summary>
    private bool alteredScale;

    public int PieceValue {
        get { return _pieceValue; }

        set {
            _pieceValue = value;
            // A value of 0 leaves the previous label text unchanged.
            if (_pieceValue != 0)
                TextDisplay.SetText("{0}", _pieceValue);
        }
    }


    public ReorderableListElement ReorderableListElementComponent {
        get {
            if (_reorderableListElement == null)
                _reorderableListElement = gameObject.GetComponentOrAdd<ReorderableListElement>();
            return _reorderableListElement;
        }
        set { _reorderableListElement = value; }
    }

    public RectTransform RectTransform {
        get {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
        set { _rectTransform = value; }
    }

    public int PieceColor {
        get { return _pieceColor; }
        set {
            _pieceColor = value;
            TextDisplay.color = Util.GetColorFromCardColorCode(_pieceColor);
        }
    }

    public int PieceCode {
        get { return _pieceCode; }

        set {
            _pieceCode = value;
            // The joker branch leaves PieceValue and PieceColor at their earlier values.
            if (Util.CardIsJolly(_pieceCode)) {
                TextDisplay.gameObject.SetActive(false);
                JollyImage.gameObject.SetActive(true);
                gameObject.name = "Piece J";
            }
            else {
                TextDisplay.gameObject.SetActive(true);
                JollyImage.gameObject.SetActive(false);
                // The number is set before the color; a code with number 7 and color 2 names the
                // object "Piece 7 2".
                PieceValue = Util.GetCardNumber(_pieceCode);
                PieceColor = Util.GetCardColor(_pieceCode);
                gameObject.name = "Piece " + PieceValue + " " + PieceColor;
            }
        }
    }


    public Image ImageComponent {
        get {
            if (_imageComponent == null)
                _imageComponent = GetComponent<Image>();
            return _imageComponent;
        }
        set { _imageComponent = value; }
    }


    public LayoutElement LayoutElement {
        get {
            if (_layoutElement == null)
                _layoutElement = GetComponent<LayoutElement>();
            return _layoutElement;
        }
        set { _layoutElement = value; }
    }

    public Vector3 LastPosition {
        get { return _lastPosition; }
        set { _lastPosition = value; }
    }

    public List<PieceScript> MeldGroup {
        get { return _meldGroup; }
        set { _meldGroup = value; }
    }

    public bool IsDraggable {
        get { return _isDraggable; }
        set {
            _isDraggable = value;
            // Dragging is switched by enabling or disabling the ReorderableListElement component.
            if (ReorderableListElementComponent != null)
                ReorderableListElementComponent.enabled = value;
        }
    }

    public BoardRow BoardParent {
        get { return _boardParent; }
        set { _boardParent = value; }
    }

    public MeldLine MeldLineParent {
        get { return _meldLineParent; }
        set { _meldLineParent = value; }
    }

    public StealType Steal {
        get { return _stealType; }
        set {
            _stealType = value;

            // Opponent and client show the marker with their own sprite, NONE hides it, and any
            // other value, such as a cast integer 5, throws.
            switch (value) {
                case StealType.OPPONENT:
                    Util.ShowObject(StealOwnership.gameObject);
                    StealOwnership.sprite = GetOpponentOwnerSprite();
                    break;
                case StealType.CLIENT:
                    Util.ShowObject(StealOwnership.gameObject);
                    StealOwnership.sprite = GetClientOwnerSprite();
                    break;
                case StealType.NONE:
                    Util.HideObject(StealOwnership.gameObject);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }

    private Sprite GetOpponentOwnerSprite() {
        return Overlord.SpriteData.PieceOwnerOpponentSprite;
    }

    private Sprite GetClientOwnerSprite() {
        return Overlord.SpriteData.PieceOwnerClientSprite;
    }

    public PickUpDiscarded PickUpDiscarded {
        get {
            // Uses an existing PickUpDiscarded first; only a newly added one gets its
            // back-reference to this piece set here.
            if (_pickUpDiscarded == null) {
                _pickUpDiscarded = GetComponent<PickUpDiscarded>();
                if (_pickUpDiscarded == null) {
                    _pickUpDiscarded = gameObject.AddComponent<PickUpDiscarded>();
                    _pickUpDiscarded.PieceScript = this;
                }
            }

            return _pickUpDiscarded;
        }
        set { _pickUpDiscarded = value; }
    }

    public bool WasBroken {
        get { return _wasBroken; }
        set {
            _wasBroken = value;
            // The piece is subscribed only while broken; the event handler sets the flag to false,
            // which unsubscribes it.
            if (_wasBroken) {
                EventManager.AddEventListener(EventManager.RESET_BROKEN_STATUS, OnResetBrokenStatus);
            }
            else {
                EventManager.RemoveEventListener(EventManager.RESET_BROKEN_STATUS, OnResetBrokenStatus);
            }
        }
    }

    public float FontSize {
        get { return _fontSize; }
        set {
            _fontSize = value;
            TextDisplay.fontSize = _fontSize;
        }
    }

    /// <summary>
    /// A group of one piece does not count as a meld group.
    /// </summary>
    public bool HasMeldGroup => MeldGroup != null && MeldGroup.Count >= 2;

    private void OnResetBrokenStatus(object arg0) {
        WasBroken = false;
    }

    /// <summary>
    /// Unsubscribes on destroy so the reset event no longer reaches this piece.
    /// </summary>
    private void OnDestroy() {
        EventManager.RemoveEventListener(EventManager.RESET_BROKEN_STATUS, OnResetBrokenStatus);
    }

    /// <summary>
    /// Awake hides the ownership marker and applies the default font size, so StealOwnership and
    /// TextDisplay must be assigned by then.
    /// </summary>
    private void Awake() {
        Steal = StealType.NONE;
        SetFontSize(DataValues.FONT_SIZE_DEFAULT_PIECE);
        SoundSetup();
    }

    private void SoundSetup() {
    }

    /// <summary>
    /// Returns the horizontal distance between local positions, such as 30 for x values 10 and 40.
    /// It returns 1 for null and 0 for any object that is not a piece.
    /// </summary>
    public float CompareTo(object comparableType) {
        if (comparableType == null)
            return 1.0f;

        var pieceScript = comparableType as PieceScript;
        if (pieceScript != null)
            return Mathf.Abs(transform.localPosition.x - pieceScript.transform.localPosition.x);

        return 0.0f;
    }

    public void Swap(int exchangePiece) {
        Util.Log("Exchange: " + Util.LogCardNumberAndColor(PieceCode, true) + " - " + Util.LogCardNumberAndColor(exchangePiece, true));
        // Assigning through the setter refreshes the text, color, joker image and name.
        PieceCode = exchangePiece;
    }


    /// <summary>
    /// Valid and invalid tints both lock dragging; ResetColorPiece restores white and unlocks it.
    /// </summary>
    public void ValidMeldPiece() {
        IsDraggable = false;
        ImageComponent.color = Color.green;
    }

    public void InValidMeldPiece() {
        IsDraggable = false;
        ImageComponent.color = Color.red;
    }

    public void ResetColorPiece() {
        IsDraggable = true;
        ImageComponent.color = Color.white;
    }

    public void OnPointerClick(PointerEventData eventData) {
        OnMeld();
    }

    public void OnMeld() {
        if (HasMeldGroup && OnMeldClick != null) {
            OnMeldClick(MeldGroup);
        }
    }

    [ContextMenu("Hide")]
    public void Hide() {
        gameObject.SetActive(false);
    }

    [ContextMenu("Show")]
    public void Show() {
        gameObject.SetActive(true);
        // Showing resets any tint to white but leaves IsDraggable as it was.
        ImageComponent.color = Color.white;
    }

    public void SetColorTransparent() {
        // White at 60% opacity; NearInvisible uses 20%.
        ImageComponent.color = new Color(1, 1, 1, .6f);
    }

    public void NearInvisible() {
        ImageComponent.color = new Color(1, 1, 1, .2f);
    }

    public void ScaleDown() {
        // A second ScaleDown before ResetScale saves the 0.4 scale, so the reset then returns to
        // 0.4.
        _tempScale = RectTransform.localScale;
        RectTransform.localScale = Vector3.one * .4f;
        alteredScale = true;
    }

    public void ResetScale() {
        if (alteredScale) {
            alteredScale = false;
            RectTransform.localScale = _tempScale;
        }
    }

    public void SetFontSize(float size) {
        FontSize = size;
    }

    public enum StealType {
        /// <summary>
        /// Explicit values keep OPPONENT, CLIENT and NONE at 0, 1 and 2.
        /// </summary>
        OPPONENT = 0
        ,
        CLIENT = 1
        ,
        NONE = 2
    }

    public Action ResetBrokenStatus;
}
