/*
 * Snaps a horizontal ScrollRect to its children, caching each child's negated local x as the
 * content position that lines it up. Drags must be reported through OnDrag and DragEnd. DragEnd,
 * MoveNext, MovePrevious and MoveTo choose a target index and start an eased move, which Update
 * runs each frame. Update also reports index changes by SendMessage and fades the children: the
 * target goes to full size and opacity, the rest to 0.7 scale and 0.2 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{
    private float[] points;
    private float[] alphaVelocities;
    private ScrollRect scroll;
    private bool LerpH;
    private float targetH;
    private int lastIndex = -1;
    public int tarIndex;
    private bool isMovingByButton;

    public Transform target;

    void Start()
    {
        scroll = gameObject.GetComponent<ScrollRect>();
        // Inertia is turned off so the content stops on release and only the snap lerp moves it.
        scroll.inertia = false;

        int childrenCount = scroll.content.childCount;
        points = new float[childrenCount];
        alphaVelocities = new float[childrenCount];
        for (int i = 0; i < childrenCount; i++)
        {
            var t = scroll.content.GetChild(i);
            points[i] = -t.localPosition.x;
        }

        UpdateChildrenScaleInstant();
    }

    /// <summary>
    /// Call this after adding or removing children. The per-child loops index alphaVelocities by
    /// child count, and a stale array would be too short.
    /// </summary>
    public void RefreshPoints()
    {
        int childrenCount = scroll.content.childCount;
        points = new float[childrenCount];
        alphaVelocities = new float[childrenCount];
        for (int i = 0; i < childrenCount; i++)
        {
            var t = scroll.content.GetChild(i);
            points[i] = -t.localPosition.x;
        }
    }

    void Update()
    {
        if (LerpH)
        {
            // Eases at a rate of 20 times elasticity in unscaled time, so it keeps running while
            // the game is paused. With the default elasticity of 0.1 at 60 frames per second, each
            // frame closes about 3% of the gap.
            var lerpv = Mathf.Lerp(scroll.content.transform.localPosition.x, targetH, 20 * scroll.elasticity * Time.unscaledDeltaTime);
            var p = scroll.content.transform.localPosition;
            p.x = lerpv;
            scroll.content.localPosition = p;
            if (Mathf.Approximately(scroll.content.transform.localPosition.x, targetH))
            {
                EndLerp();
            }

        }
        UpdateIndex();
        UpdateChildren();
        
    }

    public void EndLerp()
    {
        LerpH = false;
    }

    public void UpdateChildren()
    {
        // A button-chosen index is kept until OnDrag clears isMovingByButton; otherwise the
        // nearest point wins.
        if(!isMovingByButton)
            tarIndex = FindNearest(scroll.content.transform.localPosition.x, points);

        int childrenCount = scroll.content.childCount;
        for (int i = 0; i < childrenCount; i++)
        {
            var t = scroll.content.GetChild(i);

            var tarScale = 0.7f;
            var tarAlpha = 0.2f;
            if (i == tarIndex)
            {
                tarScale = 1f;
                tarAlpha = 1f;
            }

            // Scale eases at rate 8 and snaps exactly once it is within 0.03. Alpha is smoothed
            // over about 0.3 seconds with a per-child velocity and capped at 1. Every child needs
            // an Image below it.
            if (!ROHelper.FloatsNearValue(tarScale, t.localScale.x, 0.03f))
            {
                var value = Mathf.Lerp(t.localScale.x, tarScale, Time.unscaledDeltaTime * 8f);
                t.localScale = new Vector3(value, value, 1);
            }
            else
            {
                t.localScale = new Vector3(tarScale, tarScale, 1);
            }

            var image = t.GetComponentInChildren<Image>();
            var alpha = image.color;
            
            alpha.a = Mathf.Min(1, Mathf.SmoothDamp(alpha.a, tarAlpha, ref alphaVelocities[i], 0.3f));
            image.color = alpha;

        }
    }

    /// <summary>
    /// Uses the same targets as UpdateChildren, but scale is set directly in both branches while
    /// alpha still eases.
    /// </summary>
    public void UpdateChildrenScaleInstant()
    {
        tarIndex = FindNearest(scroll.content.transform.localPosition.x, points);

        int childrenCount = scroll.content.childCount;
        for (int i = 0; i < childrenCount; i++)
        {
            var t = scroll.content.GetChild(i);

            var tarScale = 0.7f;
            var tarAlpha = 0.2f;
            if (i == tarIndex)
            {
                tarScale = 1f;
                tarAlpha = 1f;
            }

            if (!ROHelper.FloatsNearValue(tarScale, t.localScale.x, 0.03f))
            {
                var value = tarScale;
                t.localScale = new Vector3(value, value, 1);
            }
            else
            {
                t.localScale = new Vector3(tarScale, tarScale, 1);
            }

            var image = t.GetComponentInChildren<Image>();
            var alpha = image.color;

            alpha.a = Mathf.Min(1, Mathf.SmoothDamp(alpha.a, tarAlpha, ref alphaVelocities[i], 0.3f));
            image.color = alpha;

        }
    }

    public void DragEnd()
    {
        if (scroll.horizontal)
        {
            // Only a horizontal scroll snaps. points must not be empty and tarIndex must be in
            // range, or indexing throws.
            tarIndex = isMovingByButton ? tarIndex : FindNearest(scroll.content.transform.localPosition.x, points);
            targetH = points[tarIndex];
            LerpH = true;
        }
    }

    public void OnDrag()
    {
        LerpH = false;
        isMovingByButton = false;
    }

    /// <summary>
    /// The strict less-than keeps the first of equally near points. An empty array returns 0.
    /// </summary>
    int FindNearest(float f, float[] array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
        {
            if (Mathf.Abs(array[index] - f) < distance)
            {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }
        return output;
    }

    public void MoveNext()
    {
        int count = scroll.content.childCount;
        if (tarIndex + 1 < count)
        {
            tarIndex += 1;
            isMovingByButton = true;
            DragEnd();
        }
    }

    public void MovePrevious()
    {
        if (tarIndex  - 1 > -1)
        {
            tarIndex -= 1;
            isMovingByButton = true;
            DragEnd();
        }
    }

    public void UpdateIndex()
    {
        // lastIndex starts at -1, so the first Update reports the initial index. After that, a
        // message goes out only when the index changes.
        if (lastIndex != tarIndex)
        {
            lastIndex = tarIndex;
            if (target != null)
                target.SendMessage("REC_ScrollRectChangeToIndex", lastIndex);
            else
                SendMessageUpwards("REC_ScrollRectChangeToIndex", lastIndex);
        }
    }

    /// <summary>
    /// There is no range check here: index must be valid for points when the scroll is horizontal.
    /// </summary>
    public void MoveTo(int index)
    {
        isMovingByButton = true;
        tarIndex = index;
        DragEnd();
    }
}
