/// <summary>
/// The mobile store (Ultimate Mobile): connects once the shop has registered its products, and buys
/// a product by its store id. A purchase toggles the payments loading view on until the store
/// answers.
/// </summary>
public class Payments
{
    private const string STORE_ERR_PAYMENT = "STORE_ERR_PAYMENT";
    // The store's answer code for a purchase the user cancelled.
    private const int RESPONSE_CANCELLED = 1;

    private static Payments _instance;

    public static Payments Instance
    {
        get
        {
            if (_instance == null)
                _instance = new Payments();
            return _instance;
        }
    }

    private Payments()
    {
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnServiceConnected;
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFinished;
    }

    public void MobilePayments_Connect()
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            Log("Store already connected");
            return;
        }
        Log("Connecting to the store...");
        UM_InAppPurchaseManager.Client.Connect();
    }

    public void Purchase(string productId)
    {
        Log("Purchase " + productId + "...");
        MobilePayments_Connect();
        LocalEventDispatcher.DispatchEvent(EventManager.PAYMENTS_LOADING_TOGGLE, true);
        UM_InAppPurchaseManager.Client.Purchase(productId);
    }

    private void OnServiceConnected(UM_BillingConnectionResult result)
    {
        Log("Store connection: " + (result.isSuccess ? "connected" : "failed") + " " + result.message);
    }

    /// <summary>
    /// A paid purchase is announced as ITEM_PURCHASED with its product; a cancelled one is only
    /// logged, and any other failure shows a payment error.
    /// </summary>
    private void OnPurchaseFinished(UM_PurchaseResult result)
    {
        LocalEventDispatcher.DispatchEvent(EventManager.PAYMENTS_LOADING_TOGGLE, false);
        string productId = result.product != null ? result.product.id : "?";
        if (result.isSuccess)
        {
            Log("Purchase of " + productId + " paid, transaction " + result.TransactionId);
            LocalEventDispatcher.DispatchEvent_ItemPurchase(result.product);
        }
        else if (result.ResponceCode == RESPONSE_CANCELLED)
        {
            Log("Purchase of " + productId + " cancelled");
        }
        else
        {
            Log("Purchase of " + productId + " failed, code " + result.ResponceCode);
            LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", STORE_ERR_PAYMENT, "Store payment error..."));
        }
    }

    private void Log(string text)
    {
        Util.Log("Payments: " + text);
    }
}
