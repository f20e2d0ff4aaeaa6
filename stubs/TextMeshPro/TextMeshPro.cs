// Stand-in for TextMeshPro (TMPro): a text on screen, not drawn: its text, colour, alpha and style.
using System;
using UnityEngine;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Underline = 4 }

    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] string m_text = "";
        [SerializeField] Color m_color = Color.white;
        public FontStyles fontStyle;

        public string text { get => m_text; set => m_text = value; }
        public Color color { get => m_color; set => m_color = value; }
        public float alpha
        {
            get => m_color.a;
            set => m_color = new Color(m_color.r, m_color.g, m_color.b, value);
        }

        public void SetText(string text) { this.text = text; }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
