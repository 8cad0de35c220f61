// Stand-in for TextMeshPro's text component: it holds the text and the colour that a label shows.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color;
    }
}
