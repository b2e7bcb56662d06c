// Stand-in for the Unity engine's UnityEngine.Events namespace: src/player.cs imports it without using
// it, so one type makes the namespace exist.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
