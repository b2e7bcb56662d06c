/*
 * Connects the game to the Android host activity in two directions. Outgoing calls get the
 * activity from UnityPlayer's static currentActivity field and invoke a named Java method on it.
 * Incoming public instance methods take a string from the Java side and pass the result to
 * h.script._world. No state is kept: each outgoing call builds a new
 * AndroidJavaClass/AndroidJavaObject pair, and each callback acts only on the exact string it
 * receives.
 */
using UnityEngine;

using System.Runtime.InteropServices;

public class ZombieWifeExternal : MonoBehaviour {

	/// <summary>
	/// "__Internal" resolves the entry point from native code linked into the player build itself,
	/// not from a separate library.
	/// </summary>
	[DllImport("__Internal")]
   private static extern void buyProduct (string arg);
	
	[DllImport("__Internal")]
	private static extern void getProducts();

	public void BuyProduct(string arg)
	{
        // The product identifier goes to the activity's BuyProduct unchanged. Nothing is returned
        // here; the purchase outcome is handled later by PurchaseComplete and HidePurchaseLoading
        // in the callback region below.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BuyProduct", arg);
	}

	public void GetProducts()
	{
	}


    public void ShowRedeem()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShowRedeem");
    }


    /// <summary>
    /// 兑换码回调
    /// </summary>
    /// <param name="arg"></param>
    public void RedeemCodeCallback(string arg)
    {

        // Only the exact string "0" counts as success. Any other value, including null, shows
        // system text 22 instead.
        if (arg == "0")
        {
            Debug.Log("kestrel unity" + "兑换码兑换成功");
            h.script._world.RedeemCodeCallBack();
        }
        else
        {
            h.script._world.effect_systemtext(22);
        }

    }

    //调用安卓平台显示插屏广告
    public static void ShowInterstialAd()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Passing string.Empty makes this call use the same one-argument Java method as the
        // ShowInterstialAd(string) overload below.
        jo.Call("showInterstialAd", string.Empty);
    }

    //调用安卓平台显示视频广告
    public static void ShowIncentivizeAds()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showIncentivizeAd");
    }

    //调用安卓平台显示插屏广告-传Ad_id
    public static void ShowInterstialAd(string Ad_id)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showInterstialAd", Ad_id);
    }

    //调用安卓平台退出游戏
    public static void QuitGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("QuitGame");
    }

    #region -- java回调unity要使用的接口 --

    /// <summary>
    /// 购买的回调
    /// </summary>
    /// <param name="_args"></param>
    public void PurchaseComplete(string _args)
    {
        Debug.LogWarning(string.Format("=========== the args is {0} ========== ", _args));

        // Product ids are matched exactly and case-sensitively. An id with no branch is only
        // written to the warning log above and has no other effect.
        if (_args == "monsterwife.gems100")
        {
            h.script._world.BuyDia200CallBack();
        }
        else if (_args == "monsterwife.gems3000")//今日优惠，解除广告的接口
        {
            h.script._world.BuyDia3000CallBack();
        }
        else if (_args == "monsterwife.gift1")//一美元礼包 回调
        {
            h.script._world.GetOneDollarGiftCallBack();
            Debug.Log("java回调android");

        }
        else if (_args == "monsterwife.gift2")//六美元礼包 回调
        {
            h.script._world.GetSixDollarGiftCallBack();
            Debug.Log("java回调android");

        }
        else if (_args == "monsterwife.gift3")//六十美元礼包 回调
        {
            h.script._world.GetSixtyDollarGiftCallBack();
            Debug.Log("java回调android");
        }
    }

    /// <summary>
    /// 购买完毕切场景时的回调，隐藏loading面板
    /// </summary>
    /// <param name="_args"></param>
    public void HidePurchaseLoading(string _args)
    {
        // The argument is ignored. isPurchasing is cleared before the loading panel is hidden.
        h.script._world.isPurchasing = false;
        h.script._world.HideLoadingPanel();
    }

    #endregion

}
