/*
 * Section screen that appears and disappears at once, with no slide and no sound, then calls
 * completeAction.
 */
using DG.Tweening;
using UnityEngine;

namespace RektTransform
{
    public class SectionUI : ScreenUI
    {
        public BtnGoToSectionUI AssignedButton;

        public override void EnterViewport(System.Action completeAction = null)
        {
            Util.Log("Section: " + gameObject.name + " Animate In!");

            // Entering invokes completeAction right after showing, as exiting does after hiding.
            Show();
            OnComplete(completeAction);
        }

        public override void ExitViewport(System.Action completeAction = null)
        {
            Util.Log("Section: " + gameObject.name + " Animate Out!");

            // Hide keeps the base's guard against a destroyed object; Show has none.
            Hide();
            OnComplete(completeAction);
        }
    }
}
