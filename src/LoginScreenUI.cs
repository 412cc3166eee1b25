/*
 * Drives the login screen. Start wires the three login buttons to MainMenuGUI. A version-check
 * mode hides the guest and Facebook buttons and shows the verify-version container. Entering and
 * leaving the viewport just show and hide the screen.
 */
using DG.Tweening;
using System;
using UnityEngine;
using RektTransform;

public class LoginScreenUI : ScreenUI {

    public RectTransform VerifyVersionContainer;
    public ButtonTextPair LoginButton;
    public ButtonTextPair LoginGuestButton;
    public ButtonTextPair LoginFBButton;

    protected override void Awake() {

        // The screen starts outside version-check mode, with the guest and Facebook buttons shown
        // and the verify container hidden.
        DisableCheckAppVersion();
    }

    void Start() {
        // MainMenuGUI.Instance and its FacebookManager must already exist when Start runs.
        LoginGuestButton.ButtonComponent.onClick.AddListener(MainMenuGUI.Instance.LoginAsGuest);
        LoginButton.ButtonComponent.onClick.AddListener(MainMenuGUI.Instance.Login);
        LoginFBButton.ButtonComponent.onClick.AddListener(MainMenuGUI.Instance.FacebookManager.FacebookConnect);
    }

    public override void HandleBack() {
        // Back on the login screen quits the application.
        MainMenuGUI.Instance.QuitApp();
    }

    public override void ExitViewport(Action completeAction = null) {
        // Hides at once and then runs completeAction synchronously, with no exit animation
        // awaited.
        Hide();
        if (completeAction != null) {
            completeAction();
        }
    }

    public override void EnterViewport(Action completeAction = null) {
        Show();
    }

    public void EnableCheckAppVersion() {
        Log("EnableCheckAppVersion...");
        DisableButtons();
        ShowVerifyVersion();
    }

    void Log(string text) {
        Util.Log("LoginScreen " + text);
    }

    public void DisableCheckAppVersion() {
        Log("DisableCheckAppVersion...");
        EnableButtons();
        HideVerifyVersion();
    }

    public void ShowVerifyVersion() {
        Util.ShowObject(VerifyVersionContainer.gameObject);
    }

    public void HideVerifyVersion() {
        Util.HideObject(VerifyVersionContainer.gameObject);
    }

    public void DisableButtons() {
        LoginGuestButton.Hide();
        LoginFBButton.Hide();
    }

    public void EnableButtons() {
        LoginGuestButton.Show();
        LoginFBButton.Show();
    }
}
