/*
 * Fills a UI Dropdown on the same GameObject with every localization language each time the
 * component is enabled. It selects the current language, and sets
 * LocalizationManager.CurrentLanguage to the text of the option the user picks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    [AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
    public class SetLanguageDropdown : MonoBehaviour 
    {
        private void OnEnable()
        {
            Dropdown dropdown = GetComponent<Dropdown>();
            if (dropdown == null) return;

            // IndexOf below gives -1 when this language is missing from the list, and
            // OnValueChanged maps a negative index to 0.
            string CurrLanguage = LocalizationManager.CurrentLanguage;
            if (LocalizationManager.Sources.Count==0) 
                LocalizationManager.UpdateSources();

            List<string> Languages = LocalizationManager.GetAllLanguages (true);
            dropdown.ClearOptions();
            dropdown.AddOptions(Languages);
            dropdown.value = Languages.IndexOf(CurrLanguage);


            // Removing the handler first stops repeated enables from adding it twice.
            dropdown.onValueChanged.RemoveListener(OnValueChanged);
            dropdown.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(int index)
        {
            Dropdown dropdown = GetComponent<Dropdown>();
            if (index<0)
            {
                index = 0;
                dropdown.value = index;
            }

            LocalizationManager.CurrentLanguage = dropdown.options[index].text;
        }
    }
}
