// Stand-in for TextMesh Pro's UI text: not TextMesh Pro; it only holds the text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
