// Stand-in for the Unity UI Graphic, Image and Text: components that keep what they would draw.
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        // Kept between 0 and 1, as the engine does.
        public float fillAmount
        {
            get => fill;
            set => fill = value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }
}
