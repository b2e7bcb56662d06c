// Stand-in for the Unity engine's LayerMask: a 32-bit set of layers that converts to and from int.
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int bits) => new LayerMask { mask = bits };
    }
}
