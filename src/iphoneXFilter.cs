/*
 * Shrinks its RectTransform to 0.2 scale on screens at least twice as tall as they are wide, or
 * twice as wide as they are tall.
 */
using UnityEngine;

public class iphoneXFilter : MonoBehaviour {

    // Use this for initialization
    void Start ()
        {
            Debug.Log (Screen.height);
            Debug.Log (Screen.width);
            // Both divisions are integer: 2436 by 1125 gives 2 and scales, while 1920 by 1080
            // gives 1 and does not.
            if (Screen.height / Screen.width >= 2 || Screen.width / Screen.height >= 2)
            {
            RectTransform n = GetComponent<RectTransform>();
                Debug.Log ("缩放");
                n.localScale = new Vector3 (0.2f, 0.2f, 1f);
            }

        }

    // Update is called once per frame
    void Update () {

	}
}
