/*
 * Shows one achievement icon. The icon's sprite is looked up by ID in a shared asset cache and
 * loaded from a local file when it is not found. An overlay stays on while the achievement is
 * locked. Enabling the object starts the load, and the viewport calls fade the texture and, for
 * locked entries, the overlay. Unlock or a completed sprite assignment hides the overlay.
 */
using DG.Tweening;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementImage : MonoBehaviour, IAnimable {
    public Image Texture;
    public Image Overlay;
    public string _id;
    bool _isUnlocked;

    public bool IsUnlocked { get { return _isUnlocked; } set { _isUnlocked = value; } }
    public string ID { get { return _id; } set { _id = value; } }

    void OnEnable() {
        // With no ID set, nothing loads until LoadImage is called or the object is enabled again
        // with an ID.
        if (string.IsNullOrEmpty(ID)) return;
        LoadImage();
    }

    void Awake() {
        Util.FadeColor(Texture, 0f, 0);
    }

    void Start() {
    }

    void Update() {

    }

    public void Unlock() {
        IsUnlocked = true;
        CheckUnlock();
    }

    void CheckUnlock() {
        // This is false once the Unity object has been destroyed, so late callbacks do nothing.
        // The overlay is only ever hidden here, never shown again.
        if (this && IsUnlocked) {
            Overlay.gameObject.SetActive(false);
            Util.Log("UNLOCKED " + ID);
        }
    }

    public void EnterViewport(System.Action completeAction = null) {
        FadeIn().OnComplete(() => {
            if (completeAction != null) {
                completeAction();
            }
        });
    }

    /// <summary>
    /// A call with no arguments binds to this overload rather than the optional-parameter one, so
    /// no completion callback is attached.
    /// </summary>
    public void EnterViewport() {
        FadeIn();
    }

    Tween FadeIn() {
        Tween fade = Util.FadeColor(Texture, 1f, 0.3f);
        if (!IsUnlocked) {
            Util.FadeColor(Overlay, 1f, 0.3f);
        }
        return fade;
    }

    public void ExitViewport(System.Action completeAction = null) {
        // completeAction runs right after FadeOut is called, not when any fade ends.
        FadeOut();
        if (completeAction != null) {
            completeAction();
        }
    }

    void FadeOut() {
        Util.FadeColor(Texture, 0f, 0);
        Util.FadeColor(Overlay, 0f, 0);
    }

    public void ExitViewport() {
        FadeOut();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void LoadImage() {
        if (this) {
            SetImageSprite();
        }
    }

    void SetImageSprite() {
        if (this) {
            Sprite cachedSprite = null;
            if (Overlord.AssetDictionary.TryGetValue(DataValues.ACHIEVEMENT_KEY + ID, out cachedSprite)) {
                Texture.sprite = cachedSprite;
                CheckUnlock();
            } else {
                // SetImageSprite is passed as the success callback, so a finished request repeats
                // the cache lookup. The sprite is applied only if that lookup then finds the key.
                AssetLoader.RequestLocalFile(DataValues.ACHIEVEMENT_URL + ID + DataValues.PNG_EXT, DataValues.ACHIEVEMENT_KEY + ID, OnRequestError, SetImageSprite);
            }
        }
    }

    void OnRequestError() {
        if (this) {
            Texture.sprite = Overlord.SpriteData.Popups_DefaultUserAvatarSprite;
        }
    }

    public void DestroyItself() {
        Destroy(gameObject);
    }
}
