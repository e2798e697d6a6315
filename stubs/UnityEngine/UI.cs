// Stand-in for the Unity engine's UI: graphics keep their colour and text. Nothing is drawn, so a
// cross-fade sets the canvas renderer's tint at once, and never Graphic.color.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Color tint = Color.white;

        public CanvasRenderer canvasRenderer { get { return new CanvasRenderer(tint); } }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            tint = new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : tint.a);
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { tint.a = alpha; }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic { }
}

namespace UnityEngine
{
    public class CanvasRenderer
    {
        readonly Color color;

        internal CanvasRenderer(Color color) { this.color = color; }

        public Color GetColor() { return color; }
        public float GetAlpha() { return color.a; }
    }
}
