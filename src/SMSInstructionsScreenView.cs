/*
 * Fills the SMS instruction texts. Assigning SMSPaymentData formats the caller number, text code
 * and networks into InstructionsDisplay, and the cost with its currency into CostDisplay. Start
 * sets a fixed footer text.
 */
using System;
using TMPro;
using UnityEngine;

public class SMSInstructionsScreenView : MonoBehaviour
{
    private SMSPaymentData _smsPaymentData;

    public SMSPaymentData SMSPaymentData
    {
        get => _smsPaymentData;
        set
        {
            _smsPaymentData = value;
            // The networks go on a new line after the number and code, since the format string has
            // a line break before the third placeholder.
            InstructionsDisplay.text =
                String.Format("Trimite SMS la numarul {0} cu textul {1} \n {2}",
                _smsPaymentData.SMSCallerNumber,
                _smsPaymentData.SMSGoxTextCode,
                _smsPaymentData.SMSAvailableNetworks);
            // The cost value and currency are joined directly after the colon with no space
            // between them.
            CostDisplay.text = String.Format("Const total SMS:{0}{1}",
                _smsPaymentData.SMSCostValue,
                _smsPaymentData.SMSCostCurrency);

        }

    }

    public TextMeshProUGUI InstructionsDisplay;
    public TextMeshProUGUI FooterDisplay;
    public TextMeshProUGUI CostDisplay;

    // Use this for initialization
    void Start () {
        FooterDisplay.text = "Dupa confirmare, vei primi automat creditul in aproximativ 1 minut. In caz contrar contacteaza-ne la contact@studio.example";
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
