// Stand-in for the Unity engine's Camera: an orthographic camera looking along +z that renders nothing;
// main is the first active, enabled camera tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        Rect? rect;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        // Default: the whole screen.
        public Rect pixelRect
        {
            get => rect ?? new Rect(0f, 0f, Screen.width, Screen.height);
            set => rect = value;
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects)
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera"))
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        if (c is Camera cam && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        // Viewport (0..1 across the camera's rect) to world, orthographic; z is the distance ahead.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * pixelRect.width / pixelRect.height;
            return transform.position + new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
        }

        public void Render()
        {
        }
    }
}
