/*
 * Creates popup windows from prefabs under Resources and lets only one be on screen at a time.
 * Each factory instantiates a prefab and calls Setup, which either shows the popup at once or,
 * while the static isShowingPopout flag is set, hides it and queues it in pendingPopouts with a
 * coroutine that waits its turn. Show sets the flag and animates the window in. Dismiss, started
 * by a button tap or after a timed delay, animates it out, clears the flag and destroys or
 * deactivates the object. All tweens and waits run on unscaled time, so popups still animate when
 * Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ROPopoutController : MonoBehaviour {

    public static string popoutPrefabName = "Windows/PopoutConfirm";
    /// <summary>
    /// Holds waiting popups in arrival order; the head of the list is the next one allowed to show.
    /// </summary>
    public static List<ROPopoutController> pendingPopouts = new List<ROPopoutController>();
    /// <summary>
    /// Set by Show and cleared by Dismiss, by OnDestroy of a popup that is not queued, or by
    /// WaitTillShow when the queue head has been destroyed.
    /// </summary>
    public static bool isShowingPopout = false;
    public static UnityEngine.Object popout1 = null;
    public static UnityEngine.Object popout2 = null;
    public static UnityEngine.Object popoutMessage = null;
    public enum PopoutWindowAlertType
    {
        MessageDismissWithDelay,
        ConfrimMessage,
        ConfrimOrCancel
    }
    public enum PopoutWindowAlertActionType
    {
        OnDismiss,
        OnConfirm,
        OnCancel
    }

    public Canvas rootCanvas;
    public CanvasGroup alertWindow;
    public Image blackLayer;
    public Text titleText;
    public Text messageText;
    public Button confirmButton;
    public Button cancelButton;
    public Button okayButton;
    public bool dismissAfterTapButton = true;
    public bool preventMultipleTaps = true;
    public bool deactiveWhenDismiss;
    public bool autoResizeText = true;

    public Action<ROPopoutController, PopoutWindowAlertActionType> _action;
    public string _title;
    public string _message;
    public PopoutWindowAlertType _type;
    public bool _isDoingAction;


    public static ROPopoutController CreatePopoutMessage(string message, Action<ROPopoutController, PopoutWindowAlertActionType> action = null)
    {
        // Uses its own fixed path rather than popoutPrefabName; the loaded prefab is cached in
        // popoutMessage after the first call.
        string file = "Windows/PopoutMessage";
        UnityEngine.Object objToLoad = null;
        if (ROPopoutController.popoutMessage == null)
        {
            UnityEngine.MonoBehaviour.print("loading popout file " + file);
            ROPopoutController.popoutMessage = Resources.Load(file);
            DontDestroyOnLoad(ROPopoutController.popoutMessage);
        }
        objToLoad = ROPopoutController.popoutMessage;
        UnityEngine.MonoBehaviour.print("loading file " + file);

        GameObject popoutObj = Instantiate(objToLoad)  as GameObject;
        ROPopoutController popout = popoutObj.GetComponent<ROPopoutController>();
        bool wasShowingPopout = ROPopoutController.isShowingPopout;
        popout.Setup(string.Empty, message, ROPopoutController.PopoutWindowAlertType.MessageDismissWithDelay, action);
        // Restoring the flag after Setup means a message popout never makes later popouts wait for
        // it, and a popout already on screen still holds them back.
        ROPopoutController.isShowingPopout = wasShowingPopout;
        return popout;
    }

    /// <summary>
    /// Unlike the other factories, this one loads the prefab from Resources on every call instead
    /// of caching it.
    /// </summary>
    public static ROPopoutController CreatePopoutAlertByFile(string title, string message, PopoutWindowAlertType type, Action<ROPopoutController, PopoutWindowAlertActionType> action = null,string file = "Windows/PopoutConfirm")
    {
        UnityEngine.Object objToLoad = null;
        objToLoad = Resources.Load(file);
        UnityEngine.MonoBehaviour.print("loading file " + file);

        GameObject popoutObj = Instantiate(objToLoad)  as GameObject;
        ROPopoutController popout = popoutObj.GetComponent<ROPopoutController>();
        popout.Setup(title, message, type, action);
        return popout;
    }

    public static ROPopoutController CreatePopoutAlert(string title, string message, PopoutWindowAlertType type = PopoutWindowAlertType.ConfrimMessage, Action<ROPopoutController, PopoutWindowAlertActionType> action = null,string style="")
    {
        string file = ROPopoutController.popoutPrefabName;
        UnityEngine.Object objToLoad = null;
        // Style "con" always uses Windows/PopoutConfirm cached in popout2. Any other style uses
        // popoutPrefabName cached in popout1, so changing popoutPrefabName after the first load
        // only changes the logged name, not the prefab.
        if (style == "con")
        {
            file = "Windows/PopoutConfirm";
            if (ROPopoutController.popout2 == null)
            {
                UnityEngine.MonoBehaviour.print("loading popout file " + file);
                ROPopoutController.popout2 = Resources.Load(file);
                DontDestroyOnLoad(ROPopoutController.popout2);
            }
            objToLoad = ROPopoutController.popout2;
        }
        else
        {
            if (ROPopoutController.popout1 == null)
            {
                UnityEngine.MonoBehaviour.print("loading popout file " + file);
                ROPopoutController.popout1 = Resources.Load(file);
                DontDestroyOnLoad(ROPopoutController.popout1);
            }
            objToLoad = ROPopoutController.popout1;
        }
       
        UnityEngine.MonoBehaviour.print("loading file " + file);

        GameObject popoutObj = Instantiate(objToLoad)  as GameObject;
        ROPopoutController popout = popoutObj.GetComponent<ROPopoutController>();
        popout.Setup(title, message, type, action);
        return popout;
    }

    public void Setup(string title, string message, PopoutWindowAlertType type, Action<ROPopoutController, PopoutWindowAlertActionType> action)
    {
        this._title = title;
        this._message = message;

        // Each longer threshold overrides the one before: a 70-character message gets size 16, a
        // 90-character one gets 13, and 50 or fewer keeps the prefab's size.
        if (autoResizeText)
        {
            if (this._message.Length > 50)
                this.messageText.fontSize = 20;
            if (this._message.Length > 65)
                this.messageText.fontSize = 16;
            if (this._message.Length > 80)
                this.messageText.fontSize = 13;
        }

        this._type = type;
        this._action = action;

        this.titleText.text = this._title;
        this.messageText.text = this._message;


        // A queued popup keeps its root canvas hidden until WaitTillShow lets it show.
        if (!ROPopoutController.isShowingPopout)
        {
            this.Show();
        }
        else
        {
            this.rootCanvas.gameObject.SetActive(false);
            ROPopoutController.pendingPopouts.Add(this);
            StartCoroutine(WaitTillShow());
        }

    }

    public void OnGameControllerLostFocus()
    {

    }

    public void Show()
    {
        this.rootCanvas.gameObject.SetActive(true);
        // MessageDismissWithDelay hides all three buttons, ConfrimMessage leaves only the okay
        // button, and ConfrimOrCancel leaves confirm and cancel.
        if (this._type == ROPopoutController.PopoutWindowAlertType.MessageDismissWithDelay)
        {
            this.okayButton.gameObject.SetActive(false);
            this.cancelButton.gameObject.SetActive(false);
            this.confirmButton.gameObject.SetActive(false);
        }
        else if (this._type == ROPopoutController.PopoutWindowAlertType.ConfrimMessage)
        {

            this.cancelButton.gameObject.SetActive(false);
            this.confirmButton.gameObject.SetActive(false);
        }

        if (this._type == ROPopoutController.PopoutWindowAlertType.ConfrimOrCancel)
            this.okayButton.gameObject.SetActive(false);


        ROPopoutController.isShowingPopout = true;
        this.blackLayer.color = new Color(0f, 0f, 0f, 0f);
        this.blackLayer.DOFade(0.6f, 0.2f).SetUpdate(UpdateType.Normal, true);
        this.alertWindow.alpha = 0f;
        this.alertWindow.DOFade(1f, 0.3f).SetUpdate(UpdateType.Normal, true);


        RectTransform rect = this.alertWindow.transform.GetComponent<RectTransform>();
        Vector2 fromPos = Vector2.zero;
        // The window starts 800 units left of its anchor and slides back to it with an overshoot.
        Vector2 to = new Vector2(-800f, 0f);

        rect.anchoredPosition = to;
        rect.DOAnchorPos(fromPos, 0.4f, false).SetEase(Ease.OutBack).SetUpdate(UpdateType.Normal, true);

        if (this._type == PopoutWindowAlertType.MessageDismissWithDelay)
        {
            // Display time grows with length: a 40-character message stays 2.6 seconds and an
            // 80-character one 4.6 seconds before Dismiss starts.
            float delay = (this._message.Length / 40f)*2f + 0.6f;
            StartCoroutine(IEWaitAndDismiss(delay));
        }
    }

    /// <summary>
    /// Checks once per frame and waits while a popup is showing or another popup is at the head of
    /// the queue; the message comparison cannot fail for the head itself. Because the head removes
    /// itself and Show raises the flag in one step, the rest stay queued and show one at a time in
    /// arrival order.
    /// </summary>
    public IEnumerator WaitTillShow()
    {
        while( ROPopoutController.isShowingPopout || ((ROPopoutController.pendingPopouts.Count > 0) && ((ROPopoutController.pendingPopouts[0] != this) || !ROPopoutController.pendingPopouts[0]._message.Equals(this._message)))){
            
            // A destroyed popup at the head would block the queue forever, so the flag is cleared
            // and all destroyed entries are purged.
            if(  ROPopoutController.pendingPopouts.Count > 0 && ROPopoutController.pendingPopouts[0] == null)
            {
                ROPopoutController.isShowingPopout = false;
                ROPopoutController.pendingPopouts.RemoveAll((ROPopoutController x) =>{
                    return x == null;
                });
            }
            yield return null;
        }
        ROPopoutController.pendingPopouts.Remove(this);
        this.Show();
    }

    public IEnumerator IEWaitAndDismiss(float time)
    {
        yield return CoroutineUtil.WaitForRealSeconds(time);
        StartCoroutine(this.Dismiss());
    }

    /// <summary>
    /// The flag is cleared 0.4 seconds in, when the slide-out ends, and that is when the next
    /// queued popup may appear.
    /// </summary>
    public IEnumerator Dismiss()
    {
        RectTransform rect = this.alertWindow.transform.GetComponent<RectTransform>();
        Vector2 fromPos = Vector2.zero;
        Vector2 to = new Vector2(800f, 0f);

        rect.anchoredPosition = fromPos;
        rect.DOAnchorPos(to, 0.4f, false).SetEase(Ease.InBack).SetUpdate(UpdateType.Normal, true);


        yield return CoroutineUtil.WaitForRealSeconds(0.1f);

        this.blackLayer.DOFade(0f, 0.3f).SetUpdate(UpdateType.Normal, true);

        yield return CoroutineUtil.WaitForRealSeconds(0.3f);
        ROPopoutController.isShowingPopout = false;

        // A deactivated popup skips OnDestroy, so only the flag clear above releases the queue for
        // it.
        if (deactiveWhenDismiss)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    
    public void ConfirmTapped()
    {
        this.ButtonTappedWithAction(ROPopoutController.PopoutWindowAlertActionType.OnConfirm);
    }

    public void CancelTapped()
    {
        this.ButtonTappedWithAction(ROPopoutController.PopoutWindowAlertActionType.OnCancel);
    }

    /// <summary>
    /// With preventMultipleTaps, the first tap sets _isDoingAction and nothing in this class clears
    /// it, so later taps on the same popup are ignored. The callback runs before Dismiss starts,
    /// while isShowingPopout is still true, so a popup created inside it is queued.
    /// </summary>
    public void ButtonTappedWithAction(ROPopoutController.PopoutWindowAlertActionType type)
    {
        if (preventMultipleTaps)
        {
            if (this._isDoingAction)
            {
                return;
            }
            this._isDoingAction = true;
        }

        if (this._action != null)
        {
            this._action(this, type);
        }
         
        if (this.dismissAfterTapButton)
        {
            StartCoroutine(Dismiss());
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// A queued popup was never shown, so destroying it must not clear the flag held by the popup
    /// on screen.
    /// </summary>
    void OnDestroy()
    {
       
        if (!ROPopoutController.pendingPopouts.Contains(this))
        {
            ROPopoutController.isShowingPopout = false;
        }
    }


}
