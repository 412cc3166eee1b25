/*
 * Base for full screens that slide vertically into and out of view. EnterViewport and ExitViewport
 * wrap AnimateIn and AnimateOut, play a one-shot sound once the slide ends, then run the caller's
 * callback. AnimateIn places the container one scaled height up, shows it and slides it to local y
 * 0; AnimateOut slides it back up and hides it. Subclasses can set the sound keys in SoundSetup,
 * which Awake calls.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;

namespace RektTransform
{
    public class ScreenUI : MonoBehaviour, IAnimable
    {
        public RectTransform Container;

        public StringBuilder LocalStringBuilder {
            get {
                return _localStringBuilder;
            }

            set {
                _localStringBuilder = value;
            }
        }

        private StringBuilder _localStringBuilder;

        internal string AnimateIn_SoundKey = "BUTTON";
        internal string AnimateOut_SoundKey = "BUTTON";

        protected virtual void Awake()
        {
            SoundSetup();
        }

        protected virtual void SoundSetup()
        {
        }

        public virtual void EnterViewport(System.Action completeAction = null)
        {
            AnimateIn(() => {
                PlaySound(AnimateIn_SoundKey);
                if (completeAction != null) completeAction();
            });
        }

        public virtual void AnimateIn(System.Action completeAction = null)
        {
            Util.Log("Screen: " + gameObject.name + " Animate In!");

            // Example: a GetHeight() of 800 at scale 1 starts the container at local y 800,
            // keeping its x.
            Container.localPosition = new Vector3(Container.localPosition.x, Container.GetHeight() * Container.localScale.y);

            Show();
            // Stops any slide still running so a new one does not fight it.
            Container.DOKill();
            Container.DOLocalMoveY(0f, 0.3f).OnComplete(() =>
            {
                OnComplete(completeAction);
            });
        }

        public virtual void PlaySound(string soundKey)
        {
            LocalEventDispatcher.DispatchEvent_PlayOneShotSound(soundKey);
        }

        /// <summary>
        /// With a null action nothing runs and nothing is logged.
        /// </summary>
        public virtual void OnComplete(System.Action completeAction)
        {
            if (completeAction != null)
            {
                Util.Log("Screen: " + gameObject.name + " OnComplete");
                completeAction();
            }
        }

        public virtual void ExitViewport(System.Action completeAction = null)
        {
            Util.Log("Screen: " + gameObject.name + " ExitViewport! -");
            AnimateOut(() =>
            {
                PlaySound(AnimateOut_SoundKey);
                if (completeAction != null) completeAction();
            });

        }

        public virtual void AnimateOut(System.Action completeAction = null)
        {
            Util.Log("Screen: " + gameObject.name + " Animate Out!");

            Container.DOKill();
            Container.DOLocalMoveY(Container.GetHeight() * Container.localScale.y, 0.3f)
                .OnComplete(() =>
                {
                    // Hidden only once the slide has finished, so the whole move stays visible.
                    Hide();
                    OnComplete(completeAction);
                });

        }

        public virtual void Hide()
        {
            // Unity's destroyed-object check; a tween callback can fire after the screen is
            // destroyed.
            if (!this)
                return;
            Util.Log("Screen: " + gameObject.name + " Hide!");
            Container.gameObject.SetActive(false);
        }

        public virtual void Show()
        {
            Container.gameObject.SetActive(true);
        }

        public virtual void HandleBack()
        {
            LocalEventDispatcher.DispatchEvent_BackButton(null);
        }
    }
}
