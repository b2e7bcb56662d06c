/*
 * Reads on/off flags from an HTTP server and verifies redeem codes, doing each request on a worker
 * thread and applying the answer on the main thread. Each worker writes its parsed reply into a
 * static dictionary. A matching coroutine polls that field once per second until it is non-null,
 * then shows or hides buttons or sets the hint text, so the worker threads never touch scene
 * objects. The statics are shared by all instances. redeemCode must be set before CheckRedeem
 * runs, and the verify result is cleared after it is shown, so the next check waits for a fresh
 * reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using HttpClient;

public class share_control : MonoBehaviour {

    public GameObject _androidGameProgressButton;
    public GameObject _iosGameProgressButton;
	public GameObject redeemBtn;
	public Text redeemHintText;
	/// <summary>
	/// Assigned only when the reply's resultCode is 0; otherwise it stays null and ShareOnOff keeps
	/// waiting.
	/// </summary>
	private static Dictionary<string, string> _result;
    private static Dictionary<string, string> _redeemOnOffResult;
	private static Dictionary<string, string> _redeemResult;
	private static string _redeemCode = string.Empty;
    /// <summary>
    /// The base address is read once, when the class loads, from the SHARE_SERVER_URL environment
    /// variable, with a fixed fallback.
    /// </summary>
    private static string Server = System.Environment.GetEnvironmentVariable("SHARE_SERVER_URL") ?? "http://203.0.113.10:8080";
    /// <summary>
    /// Both flag checks post to this path.
    /// </summary>
    private static string TestServer = Server + "/studio/app/cross";
	private static string VerifyServer = Server + "/studio/app/verify";

	/// <summary>
	/// Write-only, and static so that CheckRedeemCode can read it from its worker thread.
	/// </summary>
	public string redeemCode{
		set {
			_redeemCode = value;
		}
	}

	// Use this for initialization
	void Start () {
        // Each request thread starts before the coroutine that polls for its result.
        Thread matchShareThread = new Thread(CheckShareOnOff);
        matchShareThread.Start();
        StartCoroutine(ShareOnOff());
		Thread matchRedeemThread = new Thread(CheckRedeemOnOff);
		matchRedeemThread.Start();
		StartCoroutine(RedeemOnOff());
    }

    IEnumerator ShareOnOff() {
        while (_result == null)
        {
            yield return new WaitForSeconds(1f);
        }
        // key1 drives the Android button and key2 the iOS button; any value other than "ON" hides
        // it.
        string key1 = string.Empty + _result["key1"];
        if (key1 == "ON")
        {
            _androidGameProgressButton.SetActive(true);
        }else{
            _androidGameProgressButton.SetActive(false);
        }
        string key2 = string.Empty + _result["key2"];
        if (key2 == "ON")
        {
            _iosGameProgressButton.SetActive(true);
        }else{
            _iosGameProgressButton.SetActive(false);
        }

    }
	
	IEnumerator RedeemOnOff() {
		while (_redeemOnOffResult == null)
		{
			yield return new WaitForSeconds(1f);
		}
        // The redeem button follows key2 of its own reply, the same key that drives the iOS button
        // in ShareOnOff.
        string key2 = string.Empty + _redeemOnOffResult["key2"];
		if (key2 == "ON")
		{
            redeemBtn.SetActive(true);
        } else {
			redeemBtn.SetActive(false);
		}
    }

    static void CheckShareOnOff() {
        try {
            HttpClients client = new HttpClients();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("appName", "monsterwife_share");
            param.Add("platform", "android");
            param.Add("language", "chinese");
            param.Add("channel", "offical");
            ResultResponse rs = client.OpenPostUrl(TestServer, null, param);
            string json = rs.GetContent("utf-8").ToString();
            Dictionary<string, string> messageDict = client.JsonToDict(json);
            // A nonzero resultCode discards the reply.
            int resultCode = int.Parse(messageDict["resultCode"]);
            if (resultCode == 0)
            {
                _result = messageDict;
            }
        } catch (System.Exception) {
            // No answer (offline or a failed request): the buttons keep their state.
        }
    }
	
	static void CheckRedeemOnOff() {
		try {
			HttpClients client = new HttpClients();
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("appName", "monsterwife_share");
			param.Add("language", "chinese");
			param.Add("platform", "android");
			param.Add("channel", "offical");
			ResultResponse rs = client.OpenPostUrl(TestServer, null, param);
			string json = rs.GetContent("utf-8").ToString();
			Dictionary<string, string> messageDict = client.JsonToDict(json);
			int resultCode = int.Parse(messageDict["resultCode"]);
			if (resultCode == 0)
			{
				_redeemOnOffResult = messageDict;
			}
		} catch (System.Exception) {
			// No answer: the redeem button keeps its state.
		}
	}

	static void CheckRedeemCode(){
		try {
			Debug.Log ("dev:CheckRedeemCode");
			HttpClients client = new HttpClients();
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("appName", "monsterwife");
			param.Add("redeemCode", _redeemCode);
			ResultResponse rs = client.OpenPostUrl(VerifyServer, null, param);
			string json = rs.GetContent("utf-8").ToString();
			// The reply is stored whatever its resultCode; WaitForRedeemVerify decides between
			// success and failure.
			_redeemResult = client.JsonToDict(json);
			Debug.Log ("dev:CheckRedeemCode "+_redeemResult);
		} catch (System.Exception) {
			// No answer (offline or a failed request): the failure text shows.
			_redeemResult = new Dictionary<string, string> { { "resultCode", "-1" } };
		}
	}

	IEnumerator WaitForRedeemVerify(){
		while(_redeemResult == null)
		{
			Debug.Log ("dev:WaitForRedeemVerify");
			yield return new WaitForSeconds(1f);
		}
		// The "-1" set in the catch block is nonzero, so it leads to the failure text.
		var resultCode = int.Parse(_redeemResult["resultCode"]);
		string systemLanguage = Application.systemLanguage.ToString();
        string successText = "兑换成功";
        string failedText = "兑换码无效或无法联网";
		// Both spellings of the Traditional Chinese language name switch the texts to their
		// traditional forms.
		if(systemLanguage == "ChineseTraditional" || systemLanguage == "Chinese (Traditional)"){
			successText = "兌換成功";
			failedText = "兌換碼無效或無法聯網";
		}
		if (resultCode == 0) {
			redeemHintText.color = Color.green;
			redeemHintText.text = successText;
			// On success, the resultCode string ("0") is passed to RedeemCodeCallback on the
			// object named PurchasedManager.
			GameObject.Find ("PurchasedManager").SendMessage ("RedeemCodeCallback", _redeemResult["resultCode"]);
		} else {
			redeemHintText.color = Color.red;
			redeemHintText.text = failedText;
		}
		// Clearing the field makes the next CheckRedeem wait for its own reply instead of reusing
		// this one.
		_redeemResult = null;
	}

	/// <summary>
	/// Each call posts the current redeemCode on a new thread and starts a new waiting coroutine.
	/// </summary>
	public void CheckRedeem(){
		Thread matchThread = new Thread(CheckRedeemCode);
		matchThread.Start ();
		StartCoroutine(WaitForRedeemVerify());
	}
}
