// Stand-in for the Unity UI ScrollRect: its settings and content; it scrolls nothing by itself.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public bool inertia { get; set; } = true;
        public float elasticity { get; set; } = 0.1f;
        public bool horizontal { get; set; } = true;
    }
}
