/*
 * Fills the share panel with the number of unlocked achievements and the per-entry progress counts
 * taken from the quest and world scripts. It captures the screen to a PNG file and passes that
 * file to a ShareApp method on the current Android activity. Playing menu enter and exit sounds
 * through world_stats is also part of its role.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class share : MonoBehaviour
{
    public world_stats world_stats;
    public Button share_button;
    public Text achievement_text;
    public List<Text> vaccine_progress;
    static Dictionary<string, string> result = new Dictionary<string, string>();

    private AndroidJavaObject m_androidObj = null;

    private void Awake()
    {
        // Gets the running Android activity through UnityPlayer; ShareApp is called on this object
        // later.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    private void OnShareSuccess(string platform)
    {
        
    }

    private void OnShareCancel(string platform)
    {
        
    }

    private void OnEnable()
    {
        int num = 0;

        // Skips the refresh entirely when h.script is not set yet, leaving the texts as they were.
        if (h.script == null) return;
        for (int i=0; i < h.script._quest.quest_arr.Length; i++)
        {
            // Counts quests whose complete icon is on, which covers both complete and rewarded
            // quests, since both turn it on.
            if(h.script._quest.quest_arr[i].icon_complete.activeSelf == true)
            {
                num += 1;
            }
        }
        achievement_text.text = "解锁成就:"+ num + "/" + h.script._quest.quest_arr.Length;

        // vaccine_progress must hold at least as many Text entries as each_achieve has values.
        for(int i=0; i < h.script._world.each_achieve.Length; i++)
        {
            vaccine_progress[i].text = h.script._world.each_achieve[i].ToString();
        }

    }

    void Update()
    {
    }

    //分享按钮程序
    public void Share()
    {
        // The button stays disabled for two seconds so repeated taps cannot start overlapping
        // captures.
        share_button.interactable = false;
        Invoke("EnableShareButton",2f);

        string filePath = Application.persistentDataPath + "/screenshot.png";
        StartCoroutine(CaptureByRect(new Rect(0, 0, Screen.width, Screen.height), filePath));
    }

    private void EnableShareButton()
    {
        share_button.interactable = true;
    }
    private void MakeCameraImg(Camera mCam, Rect mRect, string mFileName)
    {
        // Renders the camera into a temporary render texture and reads it back into a new texture.
        // The camera target and the active texture are both reset before the PNG is written.
        RenderTexture mRt = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
        mCam.pixelRect = mRect;
        mCam.targetTexture = mRt;
        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);

        mCam.Render();
        RenderTexture.active = mRt;
        mTexture.ReadPixels(mRect, 0, 0);

        mCam.targetTexture = null;
        RenderTexture.active = null;

        Destroy(mRt);

        byte[] bytes = mTexture.EncodeToPNG();
        System.IO.File.WriteAllBytes(mFileName, bytes);
    }

    IEnumerator CaptureByRect(Rect mRect, string mFileName)
    {
        // Waits for the end of the frame so ReadPixels copies the finished frame, UI included.
        yield return new WaitForEndOfFrame();

        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
        //Render
        mTexture.ReadPixels(mRect, 0, 0);
        mTexture.Apply();
        //Encode
        byte[] bytes = mTexture.EncodeToPNG();
        Destroy(mTexture);
        System.IO.File.WriteAllBytes(mFileName, bytes);

        //AUTO Share
        if (m_androidObj != null)
        {

            m_androidObj.Call("ShareApp", "分享文本", "分享标题", mFileName);
        }

    }
    public void ui_enter_with_sound()
    {
        // Plays through the AudioSource on world_stats, using the clip at the menu_sounds.enter
        // index of sound_menu.
        world_stats.GetComponent<AudioSource>().PlayOneShot(world_stats.sound_menu[(int)menu_sounds.enter], 1.0f);
    }

    public void ui_exit_with_sound()
    {
        world_stats.GetComponent<AudioSource>().PlayOneShot(world_stats.sound_menu[(int)menu_sounds.exit], 1.0f);
    }
}
