/*
 * Lazily creates one hidden GameObject carrying a CoroutineManager on first access of pInstance,
 * then returns that same component on later calls.
 */
namespace I2.Loc
{
    public class CoroutineManager : UnityEngine.MonoBehaviour
    {
        static CoroutineManager mInstance;
        public static CoroutineManager pInstance
        {
            get
            {
                // Unity's overloaded == also reports a destroyed component as null, so a destroyed
                // instance is rebuilt here.
                if (mInstance == null)
                {
                    UnityEngine.GameObject go = new UnityEngine.GameObject("GoogleTranslation");
                    go.hideFlags |= UnityEngine.HideFlags.HideAndDontSave;
                    mInstance = go.AddComponent<CoroutineManager>();
                }
                return mInstance;
            }
        }
    }
}
