// Stand-in for Unity's UI packages: UnityEngine.UI (Graphic, Image, RawImage, Button, ScrollRect)
// and TextMesh Pro (TMPro). They keep what is set on them; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition { get; set; }
    }
}

namespace TMPro
{
    public class TMP_ColorGradient : UnityEngine.Object
    {
    }

    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = "";
        public TMP_ColorGradient colorGradientPreset { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
