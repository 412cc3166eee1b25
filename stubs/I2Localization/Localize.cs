// Stand-in for I2 Localization's I2.Loc.Localize component: shows its term's translation on the TextMeshProUGUI of its GameObject.
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public enum TermModification { DontModify, ToUpper, ToLower, ToUpperFirst, ToTitle }

        public string mTerm = string.Empty;
        public TermModification PrimaryTermModifier = TermModification.DontModify;

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += LocalizeEvent;
            OnLocalize();
        }

        void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= LocalizeEvent;
        }

        void LocalizeEvent()
        {
            OnLocalize();
        }

        public void SetTerm(string primary)
        {
            mTerm = primary ?? string.Empty;
            OnLocalize(true);
        }

        // Inactive components wait for OnEnable unless forced.
        public void OnLocalize(bool Force = false)
        {
            if (this == null || string.IsNullOrEmpty(mTerm)) return;
            if (!Force && !(enabled && gameObject.activeInHierarchy)) return;
            string translation = LocalizationManager.GetTranslation(mTerm);
            LocalizationManager.ApplyLocalizationParams(ref translation, gameObject);
            translation = Modify(translation, PrimaryTermModifier);
            // Only a TextMeshProUGUI on this same GameObject receives the translation, and nothing
            // changes without one; I2 Localization's Localize also drives other targets, such as
            // Unity UI Text and sprites.
            var label = GetComponent<TextMeshProUGUI>();
            if (label != null) label.text = translation;
        }

        static string Modify(string s, TermModification modifier)
        {
            if (string.IsNullOrEmpty(s)) return s;
            switch (modifier)
            {
                case TermModification.ToUpper: return s.ToUpperInvariant();
                case TermModification.ToLower: return s.ToLowerInvariant();
                case TermModification.ToUpperFirst: return char.ToUpperInvariant(s[0]) + s.Substring(1).ToLowerInvariant();
                case TermModification.ToTitle: return System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLowerInvariant());
                default: return s;
            }
        }
    }
}
