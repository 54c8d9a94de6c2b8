// Stand-in for TextMesh Pro (TMPro): the text components the forms read and write; they hold state, nothing is drawn.
using UnityEngine;

namespace TMPro
{
    /// <summary>A TextMesh Pro text: holds its string (a plain field, so a view can set it).</summary>
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>The UI variant (on a Canvas): TipForm's DescText, TheoryQuestion's title.</summary>
    public class TextMeshProUGUI : TMP_Text { }
}
