// Stand-in for the Unity engine's Canvas and CanvasGroup: the UI root and a group alpha (nothing drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        // The topmost Canvas among this object and its parents.
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
