// Stand-in for the Unity engine's Animator, StateMachineBehaviour and AnimatorStateInfo: no state machine
// runs; the parameters set are kept so a host can read them, and the host calls OnStateExit itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every trigger set, in order, so a host can see what was asked (e.g. an attack).
        public List<string> triggers = new List<string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
