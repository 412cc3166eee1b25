using System.Reflection;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Gives translations the game's fixed values as {[NAME]} parameters: NAME is any public constant
/// or static value of DataValues (e.g. {[MIN_FIRST_MELD_POINTS]} reads "45"). InstructionsManager
/// registers it with LocalizationManager.ParamManagers.
/// </summary>
public class GlobalLocalizationParametters : MonoBehaviour, ILocalizationParamsManager
{
    /// <summary>Null for a name DataValues does not hold, so other parameter managers are asked.</summary>
    public string GetParameterValue(string ParamName)
    {
        if (string.IsNullOrEmpty(ParamName))
            return null;
        FieldInfo field = typeof(DataValues).GetField(ParamName, BindingFlags.Public | BindingFlags.Static);
        if (field != null)
            return ToText(field.GetValue(null));
        PropertyInfo property = typeof(DataValues).GetProperty(ParamName, BindingFlags.Public | BindingFlags.Static);
        if (property != null)
            return ToText(property.GetValue(null));
        return null;
    }

    private static string ToText(object value)
    {
        return value == null ? null : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
