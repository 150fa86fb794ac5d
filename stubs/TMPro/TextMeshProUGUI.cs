// Stand-in for TextMesh Pro (TMPro): the UI text label, a Graphic with text and font size.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
    }
}
