// Stand-in for TextMesh Pro: TMP_Text and TextMeshProUGUI hold their text and color (color from Graphic).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
