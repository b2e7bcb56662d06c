// Stand-in for the Unity engine's SpriteRenderer: keeps the sprite and tint it would draw.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
