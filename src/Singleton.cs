/*
 * Lazily finds the scene's active component of type T on first access and caches it; when none
 * exists it logs the type name and returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    public static T GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    Debug.Log("Nothing" + typeof(T).ToString());
                    return null;
                }
            }

            return instance;
        }
    }
    
}
