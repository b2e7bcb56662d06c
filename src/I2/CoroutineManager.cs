using UnityEngine;
using System.Collections;

namespace I2
{
    /// <summary>
    /// Use to start a Coroutine from a non-monobehaviour, like this:
    /// CoroutineManager.Start( InitGooleSheetWWW () );
    ///	Where InitGooleSheetWWW() is a IEnumerator method
    /// </summary>
    public class CoroutineManager : MonoBehaviour
    {
        static CoroutineManager mInstance;

        static public Coroutine Start( IEnumerator coroutine )
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("_Coroutiner");
                // HideAndDontSave keeps the host object out of the hierarchy and out of saved
                // scenes.
                go.hideFlags |= HideFlags.HideAndDontSave;
                mInstance = go.AddComponent<CoroutineManager>();

				// DontDestroyOnLoad works only in play mode, so in the editor the object persists
				// only through its hide flags.
				if (Application.isPlaying)
					DontDestroyOnLoad(go);
            }

            // Coroutines started here run on the shared hidden object, not the caller.
            return mInstance.StartCoroutine(coroutine);
        }
    }
}
