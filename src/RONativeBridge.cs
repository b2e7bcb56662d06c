/*
 * Persistent singleton for calls out of Unity. CallFromUnity returns an empty string both in the
 * editor and on every other platform.
 */
using UnityEngine;

public class RONativeBridge : PersistentSingleton<RONativeBridge>
{
    private static AndroidJavaObject _uniRateInterface;

    public RONativeBridge()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public string CallFromUnity(string function, string param = "")
    {
        if (Application.isEditor)
            return string.Empty;

        return string.Empty;
    }
}
