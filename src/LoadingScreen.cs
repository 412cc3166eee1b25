using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading overlay with a made-up progress: while the login runs it creeps towards 90%, and when it
/// stops it fills up and hides.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    private const float FAKE_PROGRESS_LIMIT = 0.9f;
    private const float FINISH_SECONDS = 0.3f;

    public RectTransform Container;
    public Image ProgressBar;
    public TextMeshProUGUI ProgressDisplay;
    public float FakeLoadingSeconds = 4f;

    private float _progress;
    private bool _loading;

    private void Awake()
    {
        if (!_loading)
            Container.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the overlay from 0%, then runs then (such as switching the menu to its logging-in state).
    /// </summary>
    public void StartFakeLoading(Action then)
    {
        Util.Log("LoadingScreen: StartFakeLoading...");
        _loading = true;
        DOTween.Kill(this);
        SetProgress(0f);
        Container.gameObject.SetActive(true);
        DOTween.To(() => _progress, SetProgress, FAKE_PROGRESS_LIMIT, FakeLoadingSeconds).SetEase(Ease.OutQuad).SetId(this);
        if (then != null)
            then();
    }

    /// <summary>
    /// Fills the progress up and hides the overlay; nothing happens when it is not loading.
    /// </summary>
    public void StopFakeLoading()
    {
        if (!_loading)
            return;
        Util.Log("LoadingScreen: StopFakeLoading...");
        _loading = false;
        DOTween.Kill(this);
        DOTween.To(() => _progress, SetProgress, 1f, FINISH_SECONDS).SetId(this).OnComplete(Hide);
    }

    private void Hide()
    {
        // The tween can end after the overlay is gone with its scene.
        if (this)
            Container.gameObject.SetActive(false);
    }

    private void SetProgress(float progress)
    {
        _progress = progress;
        if (ProgressBar != null)
            ProgressBar.fillAmount = progress;
        if (ProgressDisplay != null)
            ProgressDisplay.text = Mathf.RoundToInt(progress * 100f) + "%";
    }
}
