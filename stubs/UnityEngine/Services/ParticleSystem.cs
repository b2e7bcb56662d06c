// Stand-in for the Unity engine's ParticleSystem: Play and Clear are accepted; no particles exist here.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Clear()
        {
        }
    }
}
