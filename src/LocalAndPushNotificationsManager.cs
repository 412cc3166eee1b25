/*
 * Start subscribes to UM_NotificationController.OnPushIdLoadResult before requesting the device
 * push id, so the result reaches OnPushIdLoaded, which logs it; OnDestroy removes the handler.
 */
using UnityEngine;


public class LocalAndPushNotificationsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        UM_NotificationController.OnPushIdLoadResult += OnPushIdLoaded;

        UM_NotificationController.Instance.RetrieveDevicePushId();
	}

    void OnDestroy()
    {
        UM_NotificationController.OnPushIdLoadResult -= OnPushIdLoaded;
    }

    void Update()
    {
        
    }

    void OnPushIdLoaded(UM_PushRegistrationResult res)
    {
        if (res.IsSucceeded)
            Log("Succeeded! Device Id: " + res.deviceId);
        else
            Log("Failed... No device id");
    }

    public void Log(object obj)
    {
            Util.Log("L&P Notifications | " + obj);
    }
}
