// Stand-in for TextMeshPro's TMP_Text (TMPro): keeps text, font, size, spacing and alignment as set; no layout or drawing; textBounds is an estimate.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public TMP_FontAsset font { get; set; }

        public Material fontSharedMaterial { get; set; }

        public float fontSize { get; set; } = 36f;

        public float lineSpacing { get; set; }

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        // Estimate, since nothing is laid out: centred on the text's origin, each character 0.5 * fontSize wide and each line
        // fontSize high, so size = (0.5 * fontSize * characters of the longest line, fontSize * lines); empty text gives zero bounds.
        public Bounds textBounds
        {
            get
            {
                if (string.IsNullOrEmpty(text)) return new Bounds(Vector3.zero, Vector3.zero);
                string[] lines = text.Split('\n');
                int longest = 0;
                foreach (string line in lines) longest = Math.Max(longest, line.Length);
                return new Bounds(Vector3.zero, new Vector3(0.5f * fontSize * longest, fontSize * lines.Length, 0f));
            }
        }

        public void SetText(string sourceText) { text = sourceText; }

        public void UpdateFontAsset() { }
    }
}
