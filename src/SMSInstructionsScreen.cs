/*
 * A screen that holds SMS payment instructions. Start animates it out and hides it, and the close
 * button repeats that. The SMSInstructionsScreenView on Container is fetched lazily on first
 * access.
 */
using DG.Tweening;
using UnityEngine.UI;
using RektTransform;

public class SMSInstructionsScreen : ScreenUI
{
    public Button CloseButton;

    private SMSInstructionsScreenView _smsInstructionsScreenView;

    public SMSInstructionsScreenView SMSInstructionsScreenView
    {
        get
        {
            if (_smsInstructionsScreenView == null)
            {
                _smsInstructionsScreenView = Container.GetComponent<SMSInstructionsScreenView>();
            }
            return _smsInstructionsScreenView;
        }
        set { _smsInstructionsScreenView = value; }
    }
    void Start () 
    {
		// Starting with an animate-out leaves the screen hidden until something animates it in.
		AnimateOut(Hide);
        CloseButton.onClick.AddListener(OnCloseClick);
	}
	
	private void OnCloseClick()
    {
	    AnimateOut(Hide);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void AnimateIn(System.Action completeAction = null)
    {
        base.AnimateIn(completeAction);
    }

    public override void AnimateOut(System.Action completeAction = null)
    {
        base.AnimateOut(completeAction);
    }
}
