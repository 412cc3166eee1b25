// Stand-in for TextMesh Pro's TMPro.TMP_Text / TextMeshProUGUI: a UI graphic holding text, font size and a shared font material.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        // Every text shares one font material by default, as texts using one font asset do.
        static Material _defaultFontMaterial;

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        protected Material m_sharedMaterial;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public Material fontSharedMaterial
        {
            get
            {
                if (m_sharedMaterial == null)
                {
                    if (_defaultFontMaterial == null) _defaultFontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
                    m_sharedMaterial = _defaultFontMaterial;
                }
                return m_sharedMaterial;
            }
            set { m_sharedMaterial = value; }
        }

        // Nothing is drawn here, so there is no mesh padding to refit.
        public void UpdateMeshPadding()
        {
        }

        // "{0}" shows the number as is, "{0:2}" with two decimals, as TextMesh Pro formats.
        public void SetText(string sourceText, float arg0)
        {
            text = Regex.Replace(sourceText ?? string.Empty, @"\{0(?::(\d+))?\}", m =>
                m.Groups[1].Success ? arg0.ToString("F" + m.Groups[1].Value, CultureInfo.InvariantCulture) : arg0.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public static class ShaderUtilities
    {
        public static int ID_OutlineWidth = Shader.PropertyToID("_OutlineWidth");
    }
}
