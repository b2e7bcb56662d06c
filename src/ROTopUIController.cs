/*
 * Drives a rate-the-app prompt. A persistent rateEvent counter in PlayerPrefs opens rateUI once it
 * reaches 5, unless rateNeverShow is 1, and the button handlers switch between rateUI and
 * thankSupportUI.
 */
using UnityEngine;

public class ROTopUIController : MonoBehaviour {

    public Transform rateUI;
    public Transform thankSupportUI;

    public static ROTopUIController Instance;

    public ROTopUIController()
    {

    }

    // Use this for initialization
    void Start () {
        // Instance is only assigned in Start, so this object has not set it yet when another
        // object's Awake reads it.
        Instance = this;
    }
	
	// Update is called once per frame
	void Update () {

    
    }

    public void RateEventAdd(int v)
    {
        int curr = PlayerPrefs.GetInt("rateEvent",0);
        int neverShow = PlayerPrefs.GetInt("rateNeverShow",0);
        curr+=v;
        print("current rate eve is "+curr);
        PlayerPrefs.SetInt("rateEvent",curr);
        // Example: a stored 3 plus v = 2 gives 5 and opens the prompt, and PopRate resets the
        // counter to 0, so five more events are needed before it reappears.
        if(curr>=5 && neverShow!=1)
        {
            PopRate();
        }
    }

    public void PopRate()
    {
        PlayerPrefs.SetInt("rateEvent",0);
        rateUI.gameObject.SetActive(true);
    }

    public void GoRate()
    {
        rateUI.gameObject.SetActive(false);
        thankSupportUI.gameObject.SetActive(true);
    }

    public void GetRate()
    {
        PlayerPrefs.SetInt("rateNeverShow",1);
        Application.OpenURL("https://itunes.apple.com/us/app/idYOUR_APP_ID");
        GetFeedback();
    }

    public void GetFeedback()
    {
        PlayerPrefs.SetInt("rateNeverShow",1);
        rateUI.gameObject.SetActive(false);
        thankSupportUI.gameObject.SetActive(true);
    }

    public void ThankSupportClose()
    {
        thankSupportUI.gameObject.SetActive(false);
    }

    public void RateUIClose()
    {
        rateUI.gameObject.SetActive(false);
    }

}
