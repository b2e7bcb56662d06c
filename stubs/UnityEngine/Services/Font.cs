// Stand-in for the Unity engine's Font and Touch: held by scripts, never used for drawing or input here.
namespace UnityEngine
{
    public class Font : Object
    {
    }

    public struct Touch
    {
    }
}
