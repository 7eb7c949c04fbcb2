// Stand-in for TextMesh Pro's text components (TMP_Text, TextMeshProUGUI, TextMeshPro): they keep their text and
// draw nothing; textBounds is estimated from the text and a font size (no font metrics).
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36f;

        public string text { get => m_text; set => m_text = value ?? ""; }

        /// The text's extent around its centre: half a font size wide per visible character, one font size tall per
        /// line (rich-text tags such as <mspace=0.6em> take no room).
        public Bounds textBounds
        {
            get
            {
                var lines = Regex.Replace(m_text, "<[^>]*>", "").Split('\n');
                int longest = 0;
                foreach (var l in lines) longest = Mathf.Max(longest, l.Length);
                return m_text.Length == 0 ? new Bounds(Vector3.zero, Vector3.zero)
                    : new Bounds(Vector3.zero, new Vector3(longest * m_fontSize * 0.5f, lines.Length * m_fontSize, 0f));
            }
        }

        /// Rebuilds the text mesh: there is none, and textBounds is always current.
        public void ForceMeshUpdate() { }
    }

    /// A TextMesh Pro text on a UI canvas.
    public class TextMeshProUGUI : TMP_Text { }

    /// A TextMesh Pro text in the world (a mesh, not a canvas element).
    public class TextMeshPro : TMP_Text { }
}
