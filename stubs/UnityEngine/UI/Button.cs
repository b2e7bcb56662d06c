// Stand-in for the Unity UI Button: only whether it takes taps (the host calls the handlers itself).
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
