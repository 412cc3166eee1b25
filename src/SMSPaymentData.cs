using System;

/// <summary>
/// What the player needs to pay by SMS: the number to text, the text, the networks that take it
/// and the cost.
/// </summary>
[Serializable]
public class SMSPaymentData
{
    public string SMSCallerNumber;
    public string SMSGoxTextCode;
    public string SMSAvailableNetworks;
    public int SMSCostValue;
    public string SMSCostCurrency;
}
