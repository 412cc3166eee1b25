/*
 * Controls the meld, undo, done and declare-trump buttons shown over the table, and slides their
 * image and text containers vertically with DOTween. Awake records the starting position,
 * subscribes to in-game state and undo-count events, wires each click handler and hides every
 * button. From then on, visibility follows events: Undo tracks the undo-action count, and the
 * other buttons follow the in-game state together with GameGUI's melding-phase flag. Each click
 * handler returns early while GameGUI holds a grabbed piece.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

using DG.Tweening;

public class MeldOptions : MonoBehaviour {

    public RectTransform ImagesContainer;
    public RectTransform TextsContainer;

    public ButtonTextPair MeldButtonTextPair;
    public ButtonTextPair UndoMeldButtonTextPair;
    public ButtonTextPair DoneMeldButtonTextPair;
    public ButtonTextPair DeclareTrumpButtonTextPair;

    public float DefaultSizeX;
    bool _canDeclareTrump;
    Vector2 _imagesContainerStartingPosition;

    public bool CanDeclareTrump {
        get {
            return _canDeclareTrump;
        }

        set {
            _canDeclareTrump = value;
        }
    }

    void Awake() {
        // Captured in Awake, so this is the position set in the scene, not any position assigned
        // later, such as the one TableManager sets in Init.
        _imagesContainerStartingPosition = ImagesContainer.anchoredPosition;
        Show();
        DefaultSizeX = ImagesContainer.sizeDelta.x;
        EventManager.AddEventListener(EventManager.IN_GAME_STATE, OnInGameStateChange);
        EventManager.AddEventListener(EventManager.UNDO_ACTIONS_COUNT_CHANGE, OnUndoActionModified);

        MeldButtonTextPair.ButtonComponent.onClick.AddListener(OnMeldClick);
        UndoMeldButtonTextPair.ButtonComponent.onClick.AddListener(OnUndoClick);
        DoneMeldButtonTextPair.ButtonComponent.onClick.AddListener(OnDoneClick);
        DeclareTrumpButtonTextPair.ButtonComponent.onClick.AddListener(OnDeclareTrump);

        HideAllButtons();
    }

    public void HideAllButtons() {
        Log("HideAllButtons...");
        UndoMeldButtonTextPair.Hide();
        MeldButtonTextPair.Hide();
        DoneMeldButtonTextPair.Hide();
        DeclareTrumpButtonTextPair.Hide();
    }

    public void CheckCurrentInGameState() {
        OnInGameStateChange(InGameStateHandler.CurrentInGameState);
    }

    void OnDeclareTrump() {
        if(GameGUI.Instance.GrabbedPiece != null ) {
            return;
        }
        Overlord.Instance.SendRequestDeclareTrump();
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    private void OnUndoActionModified(object arg0) {
        Log("OnUndoActionModified: " + (int)arg0);
        // The argument must be a boxed int holding the undo-action count; any count above zero
        // shows Undo.
        if ((int)arg0 > 0) {
            UndoMeldButtonTextPair.Show();
        }
        else {
            UndoMeldButtonTextPair.Hide();
        }
    }

    public void OnDoneClick() {
        Log("OnDoneClick...", Color.red);
        if(GameGUI.Instance.GrabbedPiece != null ) {
            return;
        }
        // Ending the melding phase resets piece colours, and Meld comes back only while the state
        // is still DISCARD.
        LocalEventDispatcher.DispatchEvent_ResetPieceColor(null);
        GameGUI.Instance.ClientMeldingPhase = false;
        DoneMeldButtonTextPair.Hide();
        if (InGameStateHandler.CurrentInGameState == InGameStateHandler.InGameState.DISCARD) {
            MeldButtonTextPair.Show();
        }
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    void OnUndoClick() {
        Log("OnUndoClick...", Color.red);
        if(GameGUI.Instance.GrabbedPiece != null ) {
            return;
        }
        GameGUI.Instance.UndoLastAction();
        // Once no undoable action remains, an open melding phase is closed and Done is swapped
        // back for Meld; piece colours are reset in either case.
        if (GameGUI.Instance.GetUndoActions() <= 0) {
            if (GameGUI.Instance.ClientMeldingPhase) {
                GameGUI.Instance.ClientMeldingPhase = false;
                DoneMeldButtonTextPair.Hide();
                MeldButtonTextPair.Show();
            }
            LocalEventDispatcher.DispatchEvent_ResetPieceColor(null);
        }
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    void OnMeldClick() {
        Log("OnMeldClick...", Color.red);
        if(GameGUI.Instance.GrabbedPiece != null ) {
            return;
        }
        GameGUI.Instance.ReadyBoardForMelding();
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    void Log(object obj, Color color = default(Color)) {
        if(color != default(Color)) {
            Util.Log("MeldOptions " + obj, color);
        }
        else {
            Util.Log("MeldOptions " + obj);
        }
    }

    void OnInGameStateChange(object arg0) {
        // The argument must be a boxed InGameState; any state other than DRAW, DISCARD or IDLE
        // leaves the buttons unchanged.
        switch ((InGameStateHandler.InGameState)arg0) {
            case InGameStateHandler.InGameState.DRAW:
                DoneMeldButtonTextPair.Hide();
                MeldButtonTextPair.Hide();
                DeclareTrumpButtonTextPair.Hide();
                break;
            case InGameStateHandler.InGameState.DISCARD:
                // In DISCARD, buttons show only on the client's turn. Meld needs CanMeld and more
                // than BREAK_DISCARD_STACK_LESS + 1 board pieces; if that constant is 2, for
                // example, at least 4 pieces. During an open melding phase, Done replaces Meld.
                if(!GameGUI.Instance.ConfirmClientTurn()) {
                    HideAllButtons();
                    return;
                }
                if(Overlord.Instance.MatchData.CanMeld && GameGUI.Instance.GetBoardNoOfPieces() > DataValues.BREAK_DISCARD_STACK_LESS + 1) {
                    MeldButtonTextPair.Show();
                }
                if (GameGUI.Instance.ClientMeldingPhase) {
                    MeldButtonTextPair.Hide();
                    DoneMeldButtonTextPair.Show();
                }
                // The trump button depends only on CanDeclareTrump, which
                // TableManager.CheckCanDeclareTrump sets.
                CheckCanDeclareTrump();
                break;
            case InGameStateHandler.InGameState.IDLE:
                HideAllButtons();
                break;
        }
    }

    void CheckCanDeclareTrump() {
        if (CanDeclareTrump) {
            DeclareTrumpButtonTextPair.Show();
        }
        else {
            DeclareTrumpButtonTextPair.Hide();
        }
    }

    public void Show() {
        ImagesContainer.gameObject.SetActive(true);
        TextsContainer.gameObject.SetActive(true);
    }

    public void Hide() {
        ImagesContainer.gameObject.SetActive(false);
        TextsContainer.gameObject.SetActive(false);
    }

    public void AnimateVertical_ToStartingPosition() {
        AnimateVertical(_imagesContainerStartingPosition.y, 0.5f);
    }

    /// <summary>
    /// Both containers move to the same Y on an InOutQuint ease, with animSpeed used as the tween
    /// duration in seconds.
    /// </summary>
    public void AnimateVertical(float toPosition, float animSpeed) {
        ImagesContainer.DOAnchorPosY(toPosition, animSpeed).SetEase(Ease.InOutQuint);
        TextsContainer.DOAnchorPosY(toPosition, animSpeed).SetEase(Ease.InOutQuint);
    }
}
