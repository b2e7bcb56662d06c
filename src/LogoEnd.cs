/*
 * Once AnimationEnd is called, it does nothing while both singletone flags are 0; otherwise it
 * logs the CrossPromotion preference 0.2 seconds later.
 */
using UnityEngine;

public class LogoEnd : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
    public void AnimationEnd()
    {
        if (singletone.Instance.first_time == 0 && singletone.Instance.On_tutorial == 0)
        {
            // 教程阶段
        }
        else
        {
            // 被召回阶段
            Invoke("LoadCrossPromotion", 0.2f);
        }
    }
    /// <summary>
    /// Invoked by name from AnimationEnd, so renaming this method breaks the call silently.
    /// </summary>
    void LoadCrossPromotion()
    {
        Debug.Log("jordan:是否确认"+PlayerPrefs.GetInt("CrossPromotion", 0));
    }
}
