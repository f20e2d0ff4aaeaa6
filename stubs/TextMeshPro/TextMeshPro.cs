// Stand-in for TextMeshPro (TMPro): a text on screen, not drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] string m_text = "";
        public string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
