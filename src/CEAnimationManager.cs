/*
 * Lazily created holder for two one-second DOTween slides of a UI transform: one slides in from
 * the left with an overshoot, the other slides out to the right with a wind-up.
 */
using UnityEngine;
using DG.Tweening;

public class CEAnimationManager : MonoBehaviour
{
    private static CEAnimationManager _Instance;
    public static void CreateManager()
    {
        GameObject obj = new GameObject("CEAnimationManager");
        obj.AddComponent<CEAnimationManager>();
        _Instance = obj.GetComponent<CEAnimationManager>();
    }
    /// <summary>
    /// The object is not marked DontDestroyOnLoad, so after a scene unload destroys it, the Unity
    /// null check here makes the next access create a new one.
    /// </summary>
    public static CEAnimationManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                CreateManager();
            }
            return _Instance;
        }
    }

    public void MoveInUI(Transform ui)
    {
        Vector2 size = ROHelper.GetUIRootCanvasSize(ui);
        // The start is -1.5 times the width from ROHelper.GetUIRootCanvasSize, so an 800-wide
        // canvas gives x = -1200 and the panel begins fully offscreen before it slides in.
        Vector2 from = new Vector2(-size.x*1.5f, 0f);
        ui.transform.localPosition = ROHelper.ConvertRootCanvasPositionToLocal(ui, from);
        ui.DOLocalMove(ROHelper.ConvertRootCanvasPositionToLocal(ui,Vector3.zero), 1f).SetEase(Ease.OutBack);
    }

    public void MoveOutUI(Transform ui)
    {
        Vector2 size = ROHelper.GetUIRootCanvasSize(ui);
        Vector2 to = new Vector2(size.x * 1.5f, 0f);
        ui.DOLocalMove(ROHelper.ConvertRootCanvasPositionToLocal(ui,to), 1f).SetEase(Ease.InBack);
    }
}
