/*
 * Static Unity helpers: string and CSV parsing, extension methods that rewrite one field of a
 * copied position or color, bounds and rect math across local, world and viewport space, texture
 * and sprite loading from Resources, one-shot audio, aspect-based scaling and time formatting.
 * TransformBounds and InverseTransformBounds build on GetCorners. The camera helpers fall back to
 * Camera.main when no camera is passed. The screen-ratio helpers share a 0.56 width-to-height
 * threshold.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class ROHelper
{
    public enum ViewPortPositionType
    {
        CENTER,
        TOP_CENTER,
        TOP_RIGHT,
        TOP_LEFT,
        BOTTOM_CENTER
    }

    [HideInInspector]
    public static Vector2 uiScreenSize = new Vector2(1242, 2280);


    /// <summary>
    /// Only an exact "0" counts, so "00" returns false. The string must not be null, because Length
    /// is read first.
    /// </summary>
    public static bool IsStringEmptyOr0(string s)
    {
        if (s.Length <= 0)
            return true;
        if (s.Equals("0"))
            return true;
        return false;
    }

    /// <summary>
    /// A failed parse leaves value at 0, so "12a" gives 0.
    /// </summary>
    public static int ParseInt(string s)
    {
        if (s.Length <= 0)
            return 0;
        int value = 0;
        int.TryParse(s, out value);
        return value;
    }

    /// <summary>
    /// The first row is the header, and each later row becomes a map from header name to cell. One
    /// row or none gives an empty list. Every row needs at least as many cells as the header; extra
    /// cells are dropped. A repeated header name keeps the last column's value.
    /// </summary>
    public static List<Dictionary<string, string>> ConvertCsvListToListWithAttributes(List<string[]> list)
    {
        List<Dictionary<string, string>> l = new List<Dictionary<string, string>>();
        if (list.Count <= 1)
            return l;
        string[] attributes = list[0];
        for (int j = 1; j < list.Count; j++)
        {
            Dictionary<string, string> obj = new Dictionary<string, string>();
            string[] ss = list[j];

            for (int k = 0; k < attributes.Length; k++)
            {
                obj[attributes[k]] = ss[k];
            }

            l.Add(obj);
        }

        return l;
    }
    public static T AddOrGetComponent<T>(this GameObject obj) where T : Component
    {
        if (obj.GetComponent<T>() != null)
        {
            return obj.GetComponent<T>();
        }
        else
        {
            return obj.AddComponent<T>();
        }
    }

    /// <summary>
    /// Inserts a copy at toIndex, then removes the old slot, which has shifted right by one when
    /// toIndex is smaller. Example: moving index 3 to 1 in [A,B,C,D] first gives [A,D,B,C,D], and
    /// removing index 4 leaves [A,D,B,C]. Out-of-range indices change nothing.
    /// </summary>
    public static void ListPlaceIndexTo<T>(this List<T> self, int originalIndex, int toIndex)
    {
        if (self.Count > originalIndex && self.Count > toIndex)
        {
            var item = self[originalIndex];
            self.Insert(toIndex, item);
            self.RemoveAt(toIndex < originalIndex ? originalIndex + 1 : originalIndex);
        }
    }

    /// <summary>
    /// Compares only the XY projections and ignores z. Passing true lets rects with negative size
    /// still overlap.
    /// </summary>
    public static bool Intersets2D(Bounds a, Bounds b)
    {
        var ar = new Rect();
        ar.size = a.size;
        ar.center = a.center;

        return ar.Overlaps(new Rect() { size = b.size, center = b.center }, true);
    }

    //Set position axis
    public static void SetPositionX(this Transform self, float x)
    {
        // position returns a copy, so the field is changed on a local and the whole vector is
        // written back. The Y, Z, alpha and SetTransformPosition helpers follow the same pattern.
        Vector3 pos = self.position;
        pos.x = x;
        self.position = pos;
    }

    public static void SetPositionY(this Transform self, float y)
    {
        Vector3 pos = self.position;
        pos.y = y;
        self.position = pos;
    }

    public static void SetPositionZ(this Transform self, float z)
    {
        Vector3 pos = self.position;
        pos.z = z;
        self.position = pos;
    }

    public static void SetAlpha(this SpriteRenderer self, float a)
    {
        Color nc = self.color;
        nc.a = a;
        self.color = nc;
    }

    /// <summary>
    /// The ratio is not clamped, so 1.5 from (0,0,0) to (2,0,0) gives (3,0,0).
    /// </summary>
    public static Vector3 GetRatioPositionBetweenPointAPointB(Vector3 pA, Vector3 pB, float ratio)
    {
        return pA + (pB - pA) * ratio;
    }

    public static void DebugDrawRect(Rect rect, Color c, float t)
    {
        Debug.DrawLine(new Vector3(rect.x, rect.y), new Vector3(rect.x + rect.width, rect.y), c, t);
        Debug.DrawLine(new Vector3(rect.x, rect.y + rect.height), new Vector3(rect.x + rect.width, rect.y + rect.height), c, t);
        Debug.DrawLine(new Vector3(rect.x, rect.y), new Vector3(rect.x, rect.y + rect.height), c, t);
        Debug.DrawLine(new Vector3(rect.x + rect.width, rect.y), new Vector3(rect.x + rect.width, rect.y + rect.height), c, t);
    }

    public static Bounds TransformBounds(this Transform self, Bounds bounds)
    {
        var boundsCenterInWorld = self.TransformPoint(bounds.center);
        // Transform corners into transform space
        var corners = bounds.GetCorners();
        // Starting from a zero-size box at the mapped center and encapsulating all eight mapped
        // corners gives the axis-aligned box around the rotated or scaled original.
        var newBounds = new Bounds(boundsCenterInWorld, Vector3.zero);

        foreach (var corner in corners)
        {
            // We do not need to subtract the trs position as it will be applied when running TransformPoint on the destination trs
            var p = self.TransformPoint(corner);
            newBounds.Encapsulate(p);
        }

        return newBounds;
    }

    public static Bounds InverseTransformBounds(this Transform self, Bounds bounds)
    {
        var boundsCenterInLocal = self.InverseTransformPoint(bounds.center);
        // Transform corners into transform space
        var corners = bounds.GetCorners();
        var newBounds = new Bounds(boundsCenterInLocal, Vector3.zero);

        foreach (var corner in corners)
        {
            var p = self.InverseTransformPoint(corner);
            newBounds.Encapsulate(p);
        }

        return newBounds;
    }

    /// <summary>
    /// Each corner is half the size times one sign combination of (±1,±1,±1), with z varying
    /// fastest. Without includePosition the corners surround the origin instead of the center. A
    /// box of size (2,2,2) at the origin yields (-1,-1,-1) first and (1,1,1) last.
    /// </summary>
    public static List<Vector3> GetCorners(this Bounds obj, bool includePosition = true)
    {
        var corners = new List<Vector3>();

        for (int dx = -1; dx <= 1; dx += 2)
            for (int dy = -1; dy <= 1; dy += 2)
                for (int dz = -1; dz <= 1; dz += 2)
                    corners.Add((includePosition ? obj.center : Vector3.zero) + (Times(obj.size / 2f, new Vector3(dx, dy, dz))));

        return corners;
    }

    static public Vector3 Times(this Vector3 v, Vector3 o)
    {
        return new Vector3(v.x * o.x, v.y * o.y, v.z * o.z);
    }

    public static RectTransform GetRectTransform(this MonoBehaviour mo)
    {
        return mo.GetComponent<RectTransform>();
    }

    public static Rect Rect(this Bounds b)
    {
        return new Rect() { size = b.size, center = b.center };
    }

    /// <summary>
    /// Returns the point that lies length past B, continuing in the direction from A to B. A (0,0),
    /// B (3,4) and length 5 give (6,8). If A equals B, the division is by zero and the result is
    /// NaN.
    /// </summary>
    public static Vector2 ExtendPoint1Point2By(Vector2 A, Vector2 B, float length)
    {
        Vector2 point1 = Vector2.zero;
        float distance = Vector2.Distance(A, B);

        point1.x = B.x + (B.x - A.x) / distance * length;
        point1.y = B.y + (B.y - A.y) / distance * length;
        return point1;
    }


    /// <summary>
    /// Uses a centered pivot at 100 pixels per unit. CreateSprite uses 128, so the same texture
    /// shows at different world sizes.
    /// </summary>
    public static Sprite MCreateSprite(Texture2D tex)
    {
        return Sprite.Create(tex,
            new Rect(0.0F, 0.0F, tex.width, tex.height),
            new Vector2(0.5f, 0.5f), 100.0F);
    }


    /// <summary>
    /// The asset must exist in Resources as a TextAsset, or reading its bytes fails. The 2x2
    /// texture is resized by LoadImage to match the decoded image.
    /// </summary>
    public static Texture2D LoadPNG(string filePath)
    {
        Texture2D tex = null;
        byte[] fileData;

        TextAsset textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        fileData = textAsset.bytes;
        tex = new Texture2D(2, 2, TextureFormat.RGB565, false);
        tex.LoadImage(fileData);
        tex.name = filePath;
        return tex;
    }

    public static Texture2D LoadImageFromStreamingAssets(string filePath)
    {
        Texture2D tex = null;
        byte[] fileData;
        TextAsset textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        fileData = textAsset.bytes;
        tex = new Texture2D(2, 2, TextureFormat.RGB565, false);
        tex.LoadImage(fileData);
        tex.name = filePath;
        return tex;
    }

    public static Sprite CreateSprite(Texture2D tex)
    {
        return Sprite.Create(tex,
            new Rect(0.0F, 0.0F, tex.width, tex.height),
            new Vector2(0.5f, 0.5f), 128.0F);
    }

    /// <summary>
    /// The temporary object is destroyed after clip.length seconds, so the returned source stops
    /// being valid at that point. PlayClipAtPointDontDestory skips this step and leaves the object
    /// to the caller.
    /// </summary>
    public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 pos, float volume = 1f)
    {
        var tempGO = new GameObject("TempAudio");

        tempGO.transform.position = pos;
        var aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = clip;
        aSource.volume = volume;
        aSource.Play();
        UnityEngine.Object.Destroy(tempGO, clip.length);
        return aSource;
    }
    public static AudioSource PlayClipAtPointDontDestory(AudioClip clip, Vector3 pos, float volume = 1f)
    {
        var tempGO = new GameObject("TempAudio");

        tempGO.transform.position = pos;
        var aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = clip;
        aSource.volume = volume;
        aSource.Play();
        return aSource;
    }

    /// <summary>
    /// Above a width-to-height ratio of 0.56, y is multiplied by 0.56 divided by that ratio. A
    /// 1536x2048 screen gives a ratio of 0.75 and a factor of about 0.747, so y = 100 becomes about
    /// 74.7.
    /// </summary>
    public static void PlaceByScreenRatio(RectTransform t)
    {
        float n = (float)Screen.width / Screen.height;
        float r = 0.56f;

        if (n > r)
        {
            float s = r / n;
            Vector2 a = t.anchoredPosition;
            a.y *= s;
            t.anchoredPosition = a;
        }
    }

    /// <summary>
    /// Multiplies the current scale, so each call shrinks it again.
    /// </summary>
    public static void ScaleByScreenRatio(Transform t)
    {
        float n = (float)Screen.width / Screen.height;
        float r = 0.56f;

        if (n > r)
        {
            float s = r / n;
            t.localScale = new Vector3(s * t.localScale.x, s * t.localScale.y, s * t.localScale.z);
        }
    }

    /// <summary>
    /// At or below the threshold it returns Vector3.one, not the current scale.
    /// </summary>
    public static Vector3 GetScaleByScreenRatio(Transform t)
    {
        float n = (float)Screen.width / Screen.height;
        float r = 0.56f;

        if (n > r)
        {
            float s = r / n;
            return new Vector3(s * t.localScale.x, s * t.localScale.y, s * t.localScale.z);
        }
        else
        {
            return Vector3.one;
        }
    }

    //自己目前数值是否在目标范围内
    public static bool FloatsNearValue(float current, float target, float dis)
    {
        // The comparison is strict: current 2, target 1 and dis 1 give false.
        var distance = Mathf.Abs(current - target);
        if (distance < dis)
            return true;
        return false;
    }

    public static List<T> Shuffle<T>(List<T> list)
    {
        // Shuffles a copy and leaves the input unchanged. The int overload of Random.Range
        // excludes its maximum, so each swap partner is drawn from i to Count - 1, a Fisher-Yates
        // shuffle.
        List<T> randomList = new List<T>(list);
        //洗牌算法
        for (int i = 0; i < randomList.Count; i++)
        {
            T temp = randomList[i];
            int randomIndex = UnityEngine.Random.Range(i, randomList.Count);
            randomList[i] = randomList[randomIndex];
            randomList[randomIndex] = temp;
        }
        return randomList;
    }

    public static float GetTransformPositionXAndAddValue(Transform t, float v)
    {
        return t.position.x + v;
    }

    public static float GetTransformPositionYAndAddValue(Transform t, float v)
    {
        return t.position.y + v;
    }

    public static float GetTransformPositionZAndAddValue(Transform t, float v)
    {
        return t.position.z + v;
    }

    public static void SetTransformPositionX(Transform t, float v)
    {
        var pos = t.position;
        pos.x = v;
        t.position = pos;
    }
    public static void SetTransformPositionY(Transform t, float v)
    {
        var pos = t.position;
        pos.y = v;
        t.position = pos;
    }
    public static void SetTransformPositionZ(Transform t, float v)
    {
        var pos = t.position;
        pos.z = v;
        t.position = pos;
    }

    public static void SetGraphicAlpha(UnityEngine.UI.Graphic g, float a)
    {
        Color alpha = g.color;
        alpha.a = a;
        g.color = alpha;
    }

    /// <summary>
    /// The size comes from viewport corners at depth 0, which for an unrotated orthographic camera
    /// is the visible width and height. The center is taken at depth 0.5.
    /// </summary>
    public static Bounds ViewPortInCamWorldBounds(Camera cam = null)
    {
        Camera ca = cam;
        if (cam == null) ca = Camera.main;
        Vector3 center = ca.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
        var size = ca.ViewportToWorldPoint(new Vector3(1, 1, 0)) - ca.ViewportToWorldPoint(new Vector3(0, 0, 0));
        return new Bounds(center, size);
    }

    /// <summary>
    /// zPos minus the camera's z is the depth of the plane z = zPos for a camera facing +z.
    /// Viewport (1,0) is the bottom-right corner and (0,1) the top-left. An orthographic camera of
    /// size 5 and aspect 0.5 at x,y 0 gives (-2.5,-5,5,10).
    /// </summary>
    public static Rect ViewPortInCamWorldRect(Camera cam = null, float zPos = 0f)
    {
        Camera ca = cam;
        if (cam == null) ca = Camera.main;

        Vector3 posR = ca.ViewportToWorldPoint(new Vector3(1, 0, zPos - ca.transform.position.z));
        Vector3 posL = ca.ViewportToWorldPoint(new Vector3(0, 1, zPos - ca.transform.position.z));

        return new Rect(posL.x, posR.y, posR.x - posL.x, posL.y - posR.y);
    }

    public static Vector3 ViewPortToCanvasPos(float x, float y, Camera cam = null)
    {
        return ViewPortToWorldPosInCam(new Vector2(x, y), cam);
    }

    public static Vector3 ViewPortToWorldPosInCam(float x, float y, Camera cam = null)
    {
        return ViewPortToWorldPosInCam(new Vector2(x, y), cam);
    }

    public static Vector3 ViewPortToWorldPosInCam(Vector2 pos, Camera cam = null)
    {
        Camera ca = cam;
        if (cam == null) ca = Camera.main;

        return ca.ViewportToWorldPoint(new Vector3(pos.x, pos.y, 0.5f));
    }

    public static void Set2DWorldPositionByCollider2D(Collider2D box, Vector2 pos)
    {
        Set2DWorldPositionByCollider2DWithAnchor(box, pos, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Anchor (0.5,0.5) cancels the extents, so the collider center lands on pos; anchor (0,0) adds
    /// the extents, so its bottom-left lands there. Offset is in local units and extents in world
    /// units, so the placement lines up only with unit scale and no rotation.
    /// </summary>
    public static void Set2DWorldPositionByCollider2DWithAnchor(Collider2D box, Vector2 pos, Vector2 anchor)
    {
        var t = box.transform;
        var offset = box.offset;
        var size = box.bounds;
        t.position = new Vector3(
            pos.x - offset.x + size.extents.x - size.extents.x * 2f * anchor.x,
            pos.y - offset.y + size.extents.y - size.extents.y * 2f * anchor.y,
            t.position.z);
    }

    public static int MyTime()
    {
        DateTime date1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (int)(DateTime.UtcNow - date1).TotalSeconds;
    }

    /// <summary>
    /// Returns Unix seconds at the start of the current UTC day. At 01:00:30 UTC, 3630 seconds are
    /// subtracted.
    /// </summary>
    public static int MyTimeWithoutTodaySeconds()
    {
        DateTime date1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        int todaySeconds = DateTime.UtcNow.Hour * 60 * 60 + DateTime.UtcNow.Minute * 60 + DateTime.UtcNow.Second;
        return (int)(DateTime.UtcNow - date1).TotalSeconds - todaySeconds;
    }

    /// <summary>
    /// 125 gives "02m05s". Minutes are not capped, so 6000 gives "100m00s".
    /// </summary>
    public static string ConvertTimeToStrMS(int t)
    {
        int min = t / 60;
        int sec = t % 60;

        string minStr = min + string.Empty;
        if (minStr.Length == 1)
            minStr = "0" + minStr;
        string secStr = sec + string.Empty;
        if (secStr.Length == 1)
            secStr = "0" + secStr;

        return minStr + "m" + secStr + "s";
    }

    /// <summary>
    /// GetComponentsInChildren includes the object's own component, so that one is filtered out by
    /// reference and added first instead.
    /// </summary>
    public static List<T> GetComponentInSelfAndChildren<T>(Transform tf, bool includeInactive)
    {
        var l = new List<T>();
        Component t = tf.GetComponent<T>() as Component;
        if (t != null)
            l.Add(tf.GetComponent<T>());
        l.AddRange(Array.FindAll(tf.GetComponentsInChildren<T>(includeInactive), c => !ReferenceEquals(c, t)));

        return l;
    }

    /// <summary>
    /// Turns angle from toward to by at most step degrees, taking the shorter way round. For
    /// example, 350 toward 10 with step 5 returns -5, so the result can fall outside 0 to 360.
    /// </summary>
    public static float tweenToRotation(float from, float to, float step)
    {
        // For angles within one turn of each other, shifting from by 360 brings the difference
        // within ±180, which is the shorter way round.
        if (to - from > 180.0f)
        {
            from += 360;
        }
        else if (to - from < -180.0f)
        {
            from -= 360;
        }

        if (Mathf.Abs(from-to) <= step)
        {
            return to;
        }
        else
        {
            if (from < to)
            {
                return from + step;
            }
            else
            {
                return from - step;
            }
        }
    }

    public static bool IsLayerInLayerMask(int layer, LayerMask layermask)
    {
        // OR-ing in the layer's bit leaves the mask unchanged only if that bit is already set.
        // Layer 3 is bit value 8.
        if (layermask == (layermask | (1 << layer)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The threshold is the bottom of the bounds minus per times its height. Bounds from y 0 to 2
    /// with per 0.5 give -1, so v.y = -0.5 counts as above.
    /// </summary>
    public static bool PositionIsAboveBoundsPercentage(Vector3 v, Bounds b, float per)
    {
        if (v.y > b.min.y - b.extents.y * 2f * per)
            return true;
        return false;
    }

    public static Vector2 ToVector2(this Vector3 self)
    {
        return new Vector2(self.x, self.y);
    }

    public static void ReplayAll(this ParticleSystem self)
    {
        var l = new List<ParticleSystem>();
        l.Add(self);
        l.AddRange(self.GetComponentsInChildren<ParticleSystem>());
        foreach(ParticleSystem p in l)
        {
            p.Clear();
            p.Play();
        }
    }

    public static Vector2 GetUIRootCanvasSize(Transform ui)
    {
        if (ui.GetComponentInParent<Canvas>() == null)
            return Vector2.zero;
        return ui.GetComponentInParent<Canvas>().rootCanvas.GetComponent<RectTransform>().sizeDelta;
    }

    /// <summary>
    /// pos is treated as a local point of the nearest parent Canvas. It is mapped to world space
    /// and then into ui.parent's space, so the result can be used as ui.localPosition. ui must have
    /// a parent.
    /// </summary>
    public static Vector3 ConvertRootCanvasPositionToLocal(Transform ui, Vector2 pos)
    {
        var component = ui.GetComponentInParent<Canvas>();
        if (component == null)
            return Vector2.zero;
        var result = component.transform.TransformPoint(pos);
        result = ui.parent.InverseTransformPoint(result);

        return result;
    }
}
