using UnityEngine;

/// <summary>
/// Publishes the last-awakened instance and its font through Instance, in edit mode as well as at
/// runtime.
/// </summary>
[ExecuteInEditMode]
public class ROTextHelper : MonoBehaviour
{
    public static ROTextHelper Instance;
    public Font font;
    public ROTextHelper() { }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
}
