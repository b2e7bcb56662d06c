using UnityEngine;

/// <summary>
/// 帧动画
/// </summary>
public class FrameByFrameAnimation : MonoBehaviour
{
    public Sprite[] sprites;  // 根据美术设置的图片序列
 
    private float tempTime = 0;  // 计时器
    public int frame;  // 动画播放速度
    private int indexFrame = 0;  // 当前第几帧
    void Start()
    {
 
    }
 
    void Update()
    {
        tempTime += Time.deltaTime;
        // Frame i shows once the timer passes i/frame seconds; at frame 12, frame 3 shows after
        // 0.25s. Frame 0 shows on the first tick. The frame must be nonzero.
        if (tempTime > 1f / frame * indexFrame)
        {
            GetComponent<SpriteRenderer>().sprite = sprites[indexFrame];
 
            Debug.Log("ROBIN 当前帧："+indexFrame+"当前时间：" +tempTime);
            indexFrame++;
            if (indexFrame >= sprites.Length)
            {
                // Back to the start after the last sprite; the timer goes back one whole loop, so
                // the last sprite also shows for 1/frame seconds before frame 0 comes again.
                indexFrame = 0;
                tempTime -= 1f / frame * sprites.Length;
            }
        }
    }
}
