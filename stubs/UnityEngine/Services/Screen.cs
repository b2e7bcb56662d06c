// Stand-in for the Unity engine's Screen: the display size in pixels, set by the host (default 1080 x 1920).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
