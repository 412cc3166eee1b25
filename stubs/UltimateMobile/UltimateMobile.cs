// Stand-in for Stan's Assets Ultimate Mobile: push id registration and the in-app store (which never takes a payment here).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_PushRegistrationResult
{
    public bool IsSucceeded;
    public string deviceId;
}

// Push notifications: the device push id comes from the signed-in user setting and a counter.
public class UM_NotificationController
{
    static UM_NotificationController _instance;
    static int _counter;

    public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;

    public static UM_NotificationController Instance
    {
        get { if (_instance == null) _instance = new UM_NotificationController(); return _instance; }
    }

    public void RetrieveDevicePushId()
    {
        // The id is made at once from a host setting and a static counter, so each call gets a new
        // id and the event fires before the call returns; the real plugin asks the platform's push
        // service and answers later.
        var result = new UM_PushRegistrationResult { IsSucceeded = true, deviceId = "push-" + HostSettings.FacebookUserId + "-" + (++_counter) };
        OnPushIdLoadResult?.Invoke(result);
    }
}

public class UM_InAppProduct
{
    public string id;
}

public class UltimateMobileSettings
{
    static UltimateMobileSettings _instance;

    public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

    public static UltimateMobileSettings Instance
    {
        get { if (_instance == null) _instance = new UltimateMobileSettings(); return _instance; }
    }

    public void AddProduct(UM_InAppProduct product)
    {
        if (product != null && GetProductById(product.id) == null) InAppProducts.Add(product);
    }

    public UM_InAppProduct GetProductById(string id)
    {
        return InAppProducts.Find(p => p.id == id);
    }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
    public string message;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
    public string TransactionId = string.Empty;
    public int ResponceCode;
}

// The store connects, but every purchase answers unpaid (code 1, cancelled by the user).
public class UM_InAppClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true, message = "connected" });
    }

    public void Purchase(string productId)
    {
        var product = UltimateMobileSettings.Instance.GetProductById(productId) ?? new UM_InAppProduct { id = productId };
        Debug.Log("[Store] purchase of " + productId + " not paid");
        OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = false, product = product, ResponceCode = 1 });
    }
}

public static class UM_InAppPurchaseManager
{
    static UM_InAppClient _client;

    public static UM_InAppClient Client
    {
        get { if (_client == null) _client = new UM_InAppClient(); return _client; }
    }
}
