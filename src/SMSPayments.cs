/*
 * Builds an SMSPaymentData for a product's SMS code and hands it to the SMS instructions screen
 * found in the scene, then animates that screen in. Cost comes from the first offer listing the
 * code, gox offers before chips; number and networks come from the stored login answer.
 */
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Payment by SMS: the player is shown how to text the product's code. The cost comes from the shop
/// offer with that code, the number and networks from the login answer's "sms" object.
/// </summary>
public class SMSPayments
{
    private static SMSPayments _instance;

    public static SMSPayments Instance
    {
        get
        {
            if (_instance == null)
                _instance = new SMSPayments();
            return _instance;
        }
    }

    public void Purchase(string smsCode)
    {
        Util.Log("SMSPayments: Purchase " + smsCode + "...");
        SMSPaymentData data = new SMSPaymentData();
        data.SMSGoxTextCode = smsCode;

        CreditItemModel offer = FindOffer(smsCode);
        // With no matching offer, the cost stays zero and the currency null.
        if (offer != null)
        {
            data.SMSCostValue = offer.CostValue;
            data.SMSCostCurrency = offer.Currency;
        }

        if (!string.IsNullOrEmpty(DataValues.FB_LOGIN_RESPONSE_JSON))
        {
            JSONNode sms = JSON.Parse(DataValues.FB_LOGIN_RESPONSE_JSON)["sms"];
            data.SMSCallerNumber = sms["number"];
            data.SMSAvailableNetworks = sms["networks"];
        }

        SMSInstructionsScreen screen = Object.FindObjectOfType<SMSInstructionsScreen>();
        // The data is built before this lookup, so without a screen it is dropped and only an
        // error is logged.
        if (screen == null)
        {
            Util.LogError("SMSPayments: no SMS instructions screen to show " + smsCode);
            return;
        }
        screen.SMSInstructionsScreenView.SMSPaymentData = data;
        screen.AnimateIn();
    }

    private static CreditItemModel FindOffer(string smsCode)
    {
        return FindOffer(Overlord.GoxPaymentsInfoArray, smsCode) ?? FindOffer(Overlord.ChipsPaymentsInfoArray, smsCode);
    }

    private static CreditItemModel FindOffer(System.Collections.Generic.List<CreditItemModel> offers, string smsCode)
    {
        if (offers == null)
            return null;
        // Find returns the first match in list order, skipping offers with null IapStrings.
        return offers.Find(o => o.IapStrings != null && System.Array.IndexOf(o.IapStrings, smsCode) >= 0);
    }
}
