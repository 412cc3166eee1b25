using com.renredex.goxlib.messages;
using UnityEngine;

/// <summary>
/// Answers the ERROR_EVENT: the QMessageError's type, behavior and extra text are shown on the lock
/// screen.
/// </summary>
public class ErrorManager : MonoBehaviour
{
	private void Start()
	{
		EventManager.AddEventListener(EventManager.ERROR_EVENT, OnError);
	}

	private void OnDestroy()
	{
		EventManager.RemoveEventListener(EventManager.ERROR_EVENT, OnError);
	}

	private void OnError(object arg0)
	{
		QMessageError error = arg0 as QMessageError;
		if (error == null)
		{
			Util.LogError("ErrorManager: ERROR_EVENT without a QMessageError: " + arg0);
			return;
		}
		Util.Log("ErrorManager: " + error.type + " (" + error.behavior + ") " + error.extraText);
		LockScreenUI lockScreen = LockScreenUI.Instance;
		if (lockScreen == null)
		{
			Util.LogError("ErrorManager: no lock screen to show " + error.type);
			return;
		}
		// The type goes first: it sets the buttons and opens the screen with its term's message. The
		// behavior then picks the icon and whether the screen can be closed, and the extra text,
		// when given, replaces the message.
		lockScreen.ErrorType = error.type;
		lockScreen.ErrorBehavior = error.behavior;
		if (!string.IsNullOrEmpty(error.extraText))
			lockScreen.ExtraText = error.extraText;
		// The icon is applied only on Show, so it is shown again with the behavior's icon.
		lockScreen.Show();
	}
}
