/*
 * Countdown view that pulses the outline of its seconds text once fewer than eleven seconds
 * remain. OnUpdate starts a self-repeating DOTween chain that swings the material's outline width
 * up and down, half a second per swing. _under10 keeps OnUpdate to one chain per countdown. Hide
 * and OnComplete kill the chain and clear the flag so the next countdown can pulse again.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PersonalTimerView : TimerView
{
    public float maxUnderlayDilateValue = 1;
    private bool _under10;
    private Tween _pulse;

    private void Start()
    {
        UnderlayDilateSetter(0);
    }

    private void Update()
    {
    }

    public override void OnUpdate(float timeRemaining)
    {
        base.OnUpdate(timeRemaining);
        if (this)
        {
            // Example: 10 gives 9 < 10, so pulsing starts at 10; 11 gives 10 and does not.
            if (timeRemaining - 1 < 10)
            {
                StartPulsatingAnim();
            }
        }
    }

    public void StartPulsatingAnim()
    {
        if (!_under10)
        {
            _under10 = true;
            Pulsate();
        }
    }

    [ContextMenu("ContextStartPulsatingAnim")]
    public void ContextStartPulsatingAnim()
    {
        Reset();
        if (!Visible)
        {
            Show();
        }
        Pulsate(1);
    }

    public override void AnimateIn(System.Action onComplete)
    {
        base.AnimateIn(onComplete);
    }

    public override void AnimateOut(System.Action onComplete)
    {
        base.AnimateOut(onComplete);
    }

    private void Pulsate(float signScale = 1)
    {
        // The first tween heads to signScale; each completion flips the target, e.g. with a max of
        // 1: 1, then 0, then 1.
        _pulse = DOTween.To(UnderlayDilateGetter, UnderlayDilateSetter, signScale, .5f).OnComplete(delegate
          {
              // A destroyed view starts no next pulse.
              if (this)
                  Pulsate(signScale >= maxUnderlayDilateValue ? 0 : maxUnderlayDilateValue);
          }
        );
    }

    private void UnderlayDilateSetter(float value)
    {
        if (SecondsDisplay != null)
            if (SecondsDisplay.fontSharedMaterial != null)
            {
                // Sets the outline width on the font's shared material, then refreshes mesh
                // padding to match the new width.
                SecondsDisplay.fontSharedMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, value);
                SecondsDisplay.UpdateMeshPadding();
            }
    }

    private float UnderlayDilateGetter()
    {
        return SecondsDisplay.fontSharedMaterial.GetFloat(ShaderUtilities.ID_OutlineWidth);
    }

    private void Reset()
    {
        _under10 = false;
        // Stops the self-restarting pulse, so a hidden view leaves the shared material alone.
        if (_pulse != null)
            _pulse.Kill();
        UnderlayDilateSetter(0);
    }

    public override void OnComplete()
    {
        Reset();
        base.OnComplete();
    }

    public override void Hide()
    {
        Reset();
        base.Hide();
    }
}
