/*
 * Data record for a credit item; AddIAPs fills IapStrings from a SimpleJSON array.
 */
using SimpleJSON;

public class CreditItemModel
{
    public string ImgURL;
    public bool IsGox;
    public int Ammount;
    public int CostValue;
    public int AmmountOld;
    public string Tag;
    public string Currency;
    public string[] IapStrings;
    public int PaymentID;

    public void AddIAPs(JSONArray asArray)
    {
        // Replaces any earlier IapStrings; an empty JSON array yields an empty one.
        IapStrings = new string[asArray.Count];
        for (int i = 0; i < asArray.Count; i++)
        {
            IapStrings[i] = asArray[i];
        }
    }
}
