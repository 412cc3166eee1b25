/*
 * Sets up and resets the table's zones (doubles, discards, trump, stacked pile, meld options and
 * central bet) and the sit-up/leave button. Each zone is found with FindObjectOfType on first
 * access and then cached. Start calls Init, which hides the zones, places the meld option
 * containers relative to the discards area and applies the default table and bet state. Other code
 * then shows, hides, resets or updates single zones, and RestackCardsPile animates a pile from the
 * last discard to the stacked pile.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using RektTransform;

public class TableManager : MonoBehaviour {

    private DoublesZone _doublesZone;
    private DiscardsZone _discardsZone;
    private TrumpZone _trumpZone;
    private StackedPileZone _stackedCardsPileZone;
    private MeldOptions _meldOptions;
    private BetSum _betSum;

    private SitUpLeaveSceneButton _sitUpLeaveSceneButton;

    public DoublesZone DoublesZone {
        get {
            // The search repeats on every read while the cached value is null, including when no
            // DoublesZone exists; assigning a value skips the search. The other zone properties
            // work the same way.
            if(_doublesZone == null) {
                _doublesZone = FindObjectOfType<DoublesZone>();
            }
            return _doublesZone;
        }
        set {
            _doublesZone = value;
        }
    }

    public DiscardsZone DiscardsZone {
        get {
            if(_discardsZone == null) {
                _discardsZone = FindObjectOfType<DiscardsZone>();
            }
            return _discardsZone;
        }
        set {
            _discardsZone = value;
        }
    }

    public TrumpZone TrumpZone {
        get {
            if(_trumpZone == null) {
                _trumpZone = FindObjectOfType<TrumpZone>();
            }
            return _trumpZone;
        }
        set {
            _trumpZone = value;
        }
    }

    public StackedPileZone StackedCardsPileZone {
        get {
            if(_stackedCardsPileZone == null) {
                _stackedCardsPileZone = FindObjectOfType<StackedPileZone>();
            }
            return _stackedCardsPileZone;
        }
        set {
            _stackedCardsPileZone = value;
        }
    }

    public MeldOptions MeldOptions {
        get {
            if(_meldOptions == null) {
                _meldOptions = FindObjectOfType<MeldOptions>();
            }
            return _meldOptions;
        }
        set {
            _meldOptions = value;
        }
    }

    public BetSum BetSum {
        get {
            if(_betSum == null) {
                _betSum = FindObjectOfType<BetSum>();
            }
            return _betSum;
        }
        set {
            _betSum = value;
        }
    }

    private bool _enableSwitchStatus;
    public bool EnableSwitchStatus {
        get {
            return _enableSwitchStatus;
        }
        set {
            _enableSwitchStatus = value;
            // Setting the flag also copies it to the leave button's interactable state.
            SitUpLeaveSceneButton.ButtonComponent.interactable = _enableSwitchStatus;
        }
    }


    public SitUpLeaveSceneButton SitUpLeaveSceneButton {
        get {
            if(_sitUpLeaveSceneButton == null) {
                _sitUpLeaveSceneButton = FindObjectOfType<SitUpLeaveSceneButton>();
            }
            return _sitUpLeaveSceneButton;
        }
        set {
            _sitUpLeaveSceneButton = value;
        }
    }

    public RectTransform GameTableTransform;

    void Awake() {
        AddListeners();
    }

    void AddListeners() {
    }


    void Start() {
        Init();
    }

    void Update() {

    }

    private void Init() {
        // The button is disabled by writing to it directly rather than through EnableSwitchStatus,
        // so the flag keeps its default of false.
        SitUpLeaveSceneButton.ButtonComponent.interactable = false;
        DoublesZone.Hide();
        DiscardsZone.ResetToStartPosition();
        DiscardsZone.Hide();
        // Y = -table height + discards image height × its Y scale + SMALL_OFFSET, since
        // Vector3.one.y is 1. For example, a 1000 table, a 150 container at scale 1 and an offset
        // of 10 give -840.
        MeldOptions.ImagesContainer.anchoredPosition = Vector2.up * (-GameTableTransform.GetHeight() + DiscardsZone.ImagesContainer.GetHeight() * DiscardsZone.ImagesContainer.localScale.y + Vector3.one.y * DataValues.SMALL_OFFSET);

        // The text container gets the same Y, so both containers stay aligned.
        MeldOptions.TextsContainer.anchoredPosition = Vector2.up * (-GameTableTransform.GetHeight() + DiscardsZone.ImagesContainer.GetHeight() * DiscardsZone.ImagesContainer.localScale.y + Vector3.one.y * DataValues.SMALL_OFFSET);
        TrumpZone.Hide();
        StackedCardsPileZone.Hide();

        SetTableToDefault();

        SetDefaultCentralBet();
    }

    public void ShowDiscardsZone() {
        DiscardsZone.Show();
    }

    public void ShowObject(GameObject o) {
        Util.ShowObject(o);
    }

    public void ResetDiscardsLength(){
        DiscardsZone.ClearExceptFirst();
    }

    public void HideDiscardsZone() {
        DiscardsZone.Hide();
    }

    public void HideObject(GameObject o) {
        Util.HideObject(o);
    }

    public void UpdatePlayerDoubles(ArrayList clientDoubles) {
        DoublesZone.UpdatePlayerDoublesPieces(clientDoubles);
    }

    public void CheckCanDeclareTrump() {
        MeldOptions.CanDeclareTrump = Overlord.Instance.MatchData.ClientHasTrumpInStartingCards;
    }

    public void ShowTrumpZone() {
        TrumpZone.Show();
    }

    public void HideTrumpZone() {
        TrumpZone.Hide();
    }

    public void ShowStackedPileZone() {
        StackedCardsPileZone.Show();
    }

    public void HideStackedPileZone() {
        StackedCardsPileZone.Hide();
    }

    public void RestackCardsPile() {
        Util.Log("RestackCardsPile");
        var sp = InstantiateRestackPile();
        // The pile starts at the last discard's world position, so ListDropPieces must not be
        // empty here or the index is out of range.
        sp.transform.position = DiscardsZone.ListDropPieces[DiscardsZone.ListDropPieces.Count - 1].transform.position;
        
        Util.Log("StackedPieces Position: " + sp.transform.position);
        // After a 0.5-second delay the pile moves for 0.5 seconds to the remaining-pieces display.
        // Only on completion are the stack images shown again and the moving pile destroyed.
        sp.transform.DOMove(StackedCardsPileZone.RemainingPiecesDisplay.transform.position, 0.5f)
            .SetDelay(0.5f)
            .OnComplete(()=>{
                Util.Log("RestackCardsPile - OnComplete");
                StackedCardsPileZone.ShowAllImages();
                sp.GetComponent<StackedPieces>().DestroyItself();
            });

    }

    public GameObject InstantiateRestackPile() {
        GameObject stackedPiecesPile = SRInstantiate.Instantiate(Overlord.PrefabData.StackedPiecesPile);
        // The pile is placed beside the game table and made the last sibling, so it draws above
        // the table's other siblings.
        stackedPiecesPile.transform.SetParent(GameTableTransform.parent);
        stackedPiecesPile.transform.localScale = Vector3.one;
        stackedPiecesPile.transform.SetAsLastSibling();

        return stackedPiecesPile;
    }

    public void SetDefaultDoublesZone() {
        DoublesZone.Hide();
        DoublesZone.ClearDoubles();
        DoublesZone.DeActivateRefuseButton();
    }

    public void UpdatePlayerDoublesCount(int totalDoublesBig, int totalDoublesSmall) {
        DoublesZone.UpdatePlayerDoublesCount(totalDoublesBig, totalDoublesSmall);
    }

    public void SetDefaultDiscardsZone() {
        DiscardsZone.Hide();
        DiscardsZone.ClearDiscards();
    }


    public void SetDefaultStackedPile() {
        StackedCardsPileZone.ShowAllImages();
        StackedCardsPileZone.Hide();
        // The default count is the full set of TOTAL_NO_OF_PIECES.
        SetRemainingStackedPieces(DataValues.TOTAL_NO_OF_PIECES);
    }

    public void SetRemainingStackedPieces(int remainingPieces) {
        StackedCardsPileZone.RemainingPieces = remainingPieces;
    }

    public void SetDefaultMeldOptions() {
        MeldOptions.HideAllButtons();
    }

    public void SetTableToDefault() {
        SetDefaultDiscardsZone();
        SetDefaultDoublesZone();
        SetDefaultStackedPile();
        SetDefaultMeldOptions();
    }

    public void SetDefaultLeaveButton() {
        // Guests get the leave button moved to Y -200 with its X kept; everyone else gets its
        // reset position.
        if(LocalUserData.IsGuest) {
            SitUpLeaveSceneButton.RectTransform.anchoredPosition = 
                new Vector2(SitUpLeaveSceneButton.RectTransform.anchoredPosition.x, -200);
        } 
        else {
            SitUpLeaveSceneButton.ResetPosition();
        }
    }

    public void SetDefaultCentralBet() {
        BetSum.Hide();
    }
}
