/*
 * Checks reusable pieces one by one through their public calls: popouts, the sliding panel, the
 * prefab loader, snap scrolling, frame animation, language files, ROHelper math, coroutines,
 * singletons and small UI components. Time moves only through the engine loop, stepped at 30 fps,
 * so a frame count stands for a duration: 15 frames are half a second. Objects are built by hand
 * and parented with Child, so each test sets up exactly the hierarchy its component searches.
 * Assertions on destroyed objects compare with null through the engine's equality, which is true
 * once an object is destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Etc.Classes.Lang;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The reusable parts, each through its public calls on the engine stand-in.</summary>
public class LibraryTests : GameTest
{
    static void Frames(int n)
    {
        // Each step is 1/30 s, so n frames advance n/30 s of game time.
        for (int i = 0; i < n; i++) EngineLoop.Step(1f / 30f);
    }

    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    [Fact]
    public void A_message_popout_dismisses_itself()
    {
        SceneBuilder.RegisterPopout("Windows/PopoutMessage");
        // A message popout hides its okay button and eases its window to the centre and its black
        // layer to 0.6 alpha within 20 frames (2/3 s). It destroys itself by frame 50.
        var popout = ROPopoutController.CreatePopoutMessage("saved");
        Assert.True(popout.rootCanvas.gameObject.activeSelf);
        Assert.False(popout.okayButton.gameObject.activeSelf);
        Frames(20);
        Assert.Equal(Vector2.zero, popout.alertWindow.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(0.6f, popout.blackLayer.color.a, 3);
        Frames(30);
        Assert.True(popout == null);
    }

    [Fact]
    public void Popouts_queue_and_run_one_action_each()
    {
        SceneBuilder.RegisterPopout("Windows/PopoutConfirm");
        var actions = new List<ROPopoutController.PopoutWindowAlertActionType>();
        // A second alert made while the first is open stays hidden in pendingPopouts until the
        // first closes.
        var first = ROPopoutController.CreatePopoutAlert("Sell", "Sell it?", ROPopoutController.PopoutWindowAlertType.ConfrimOrCancel, (p, t) => actions.Add(t));
        var second = ROPopoutController.CreatePopoutAlert("Done", "Sold", ROPopoutController.PopoutWindowAlertType.ConfrimMessage);
        Assert.False(first.okayButton.gameObject.activeSelf);
        Assert.True(first.confirmButton.gameObject.activeSelf);
        Assert.False(second.rootCanvas.gameObject.activeSelf);
        Assert.Contains(second, ROPopoutController.pendingPopouts);

        // Only the first tap runs the callback, so the cancel after the confirm adds nothing.
        first.ConfirmTapped();
        first.CancelTapped();
        Assert.Equal(new[] { ROPopoutController.PopoutWindowAlertActionType.OnConfirm }, actions);
        Frames(20);
        Assert.True(first == null);
        // Once the first closes, the queued message opens without a cancel button and the queue
        // empties.
        Assert.True(second.rootCanvas.gameObject.activeSelf);
        Assert.False(second.cancelButton.gameObject.activeSelf);
        Assert.Empty(ROPopoutController.pendingPopouts);
    }

    [Fact]
    public void An_animated_panel_slides_in_and_out_with_its_four_events()
    {
        var canvas = new GameObject("canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        canvas.AddComponent<Canvas>();
        var panel = Child("panel", canvas).AddComponent<CECommonUI>();
        panel.blackoverlay = Child("overlay", panel.gameObject).AddComponent<Image>();
        panel.mainUIRoot = Child("content", panel.gameObject).transform;
        var events = new List<string>();
        panel.triggerActions = (ui, e) => events.Add(e);

        // Show fires BEFORE_SHOW at once with the content still inactive, and AFTER_SHOW within 10
        // frames as the content slides in from the left.
        panel.Show();
        Assert.Equal(new[] { CECommonUI.BEFORE_SHOW }, events);
        Assert.False(panel.mainUIRoot.gameObject.activeSelf);
        Frames(10);
        Assert.Equal(CECommonUI.AFTER_SHOW, events.Last());
        // −1620 is 1.5 widths of the 1080-wide canvas; the range only checks the content is still
        // left of its place.
        Assert.InRange(panel.mainUIRoot.localPosition.x, -1620f, -1000f);
        Frames(31);
        // By frame 41 the content sits at x 0 and the overlay at 0.5 alpha.
        Assert.Equal(0f, panel.mainUIRoot.localPosition.x, 3);
        Assert.Equal(0.5f, panel.blackoverlay.color.a, 3);

        // Hiding takes between 23 and 25 frames before the panel deactivates, and the events
        // arrive in show-then-hide order.
        panel.BackButtonTapped();
        Frames(23);
        Assert.True(panel.gameObject.activeSelf);
        Frames(2);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(new[] { CECommonUI.BEFORE_SHOW, CECommonUI.AFTER_SHOW, CECommonUI.BEFORE_HIDE, CECommonUI.AFTER_HIDE }, events);
    }

    [Fact]
    public void The_prefab_loader_reuses_copies_in_turn_and_unloads_by_path_and_keyword()
    {
        var box = new GameObject("box");
        box.SetActive(false);
        Resources.Register("Prefabs/box", box);
        var loader = CELoaderCommonManager.Instance;
        // Calls after the first rotate through the kept copies, so a call without a count returns
        // a again.
        var a = loader.InstantiateGameObject("Prefabs/box", 2);
        var b = loader.InstantiateGameObject("Prefabs/box", 5);
        Assert.NotSame(a, b);
        Assert.Same(a, loader.InstantiateGameObject("Prefabs/box"));
        Assert.Equal("box(Clone)", a.name);
        // A path with no registered resource gives null.
        Assert.Null(loader.InstantiateGameObject("Prefabs/missing"));

        UnityEngine.Object.Destroy(a);
        Frames(1);
        // Once a is destroyed, the rotation gives another copy c before coming back to b.
        var c = loader.InstantiateGameObject("Prefabs/box");
        Assert.NotSame(b, c);
        Assert.Same(b, loader.InstantiateGameObject("Prefabs/box"));

        // UnloadPrefab destroys every copy of the path by the next frame and forgets the path.
        loader.UnloadPrefab("Prefabs/box");
        Frames(1);
        Assert.True(b == null && c == null);
        Assert.Null(loader.GetLoadedPrefabByPath("Prefabs/box"));

        var source = new GameObject("source");
        // A copy of a scene object made under keyword level1 becomes that object's first reuse
        // entry. Unloading by the keyword destroys the copy but not the source.
        var copy = loader.InstantiateGameObject(source, 1, "level1");
        Assert.Same(copy, loader.GetLoadedPrefabByGameObject(source).reuseList[0]);
        loader.UnloadPrefabsByKeyword("level1");
        Frames(1);
        Assert.True(copy == null);
        Assert.False(source == null);
        Assert.Empty(loader.loadedPrefabs);
    }

    /// <summary>
    /// Added ahead of the bridge on an inactive object, it reads Instance in its own Awake.
    /// Instance must therefore resolve before the bridge's own Awake has run.
    /// </summary>
    public class BridgeReader : MonoBehaviour
    {
        void Awake() => Assert.NotNull(RONativeBridge.Instance);
    }

    /// <summary>
    /// Records each index the snap scroll reports through the REC_ScrollRectChangeToIndex message.
    /// </summary>
    public class IndexReceiver : MonoBehaviour
    {
        public List<int> got = new List<int>();

        void REC_ScrollRectChangeToIndex(int index) => got.Add(index);
    }

    [Fact]
    public void The_snap_scroll_moves_to_the_nearest_next_previous_or_given_child()
    {
        var go = new GameObject("scroll");
        var receiver = go.AddComponent<IndexReceiver>();
        var scroll = go.AddComponent<ScrollRect>();
        scroll.elasticity = 1;
        var content = Child("content", go);
        scroll.content = content.AddComponent<RectTransform>();
        for (int i = 0; i < 3; i++)
        {
            var item = Child("item" + i, content);
            item.transform.localPosition = new Vector3(300 * i, 0, 0);
            item.AddComponent<Image>();
        }
        var snap = go.AddComponent<ScrollRectSnap>();
        // Three children 300 apart: the first frame reports index 0 and scales child 1, which is
        // not current, to 0.7.
        Frames(1);
        Assert.Equal(new[] { 0 }, receiver.got);
        Assert.Equal(0.7f, content.transform.GetChild(1).localScale.x);

        // MoveNext eases the content to −300 within 30 frames, reports index 1 and scales child 1
        // to 1.
        snap.MoveNext();
        Frames(30);
        Assert.Equal(-300f, content.transform.localPosition.x, 2);
        Assert.Equal(new[] { 0, 1 }, receiver.got);
        Assert.Equal(1f, content.transform.GetChild(1).localScale.x);

        snap.MoveTo(2);
        // Three MovePrevious calls from index 2 stop at 0 rather than wrapping.
        snap.MovePrevious();
        snap.MovePrevious();
        snap.MovePrevious();
        Assert.Equal(0, snap.tarIndex);

        // A drag released at −560 snaps to the nearest child: 560 is 40 from 600 (index 2) but 260
        // from 300.
        content.transform.localPosition = new Vector3(-560, 0, 0);
        snap.OnDrag();
        snap.DragEnd();
        Frames(30);
        Assert.Equal(-600f, content.transform.localPosition.x, 2);
        Assert.Equal(2, receiver.got.Last());
        // A second later the children that are not current have faded to 0.2 alpha, and the
        // current one is at 1.
        Frames(30);
        Assert.Equal(new[] { 0.2f, 0.2f, 1f }, content.GetComponentsInChildren<Image>().Select(im => MathF.Round(im.color.a, 2)));
    }

    [Fact]
    public void A_frame_animation_shows_each_sprite_in_turn_and_loops()
    {
        var go = new GameObject("anim");
        var sr = go.AddComponent<SpriteRenderer>();
        var anim = go.AddComponent<FrameByFrameAnimation>();
        var tex = new Texture2D(1, 1);
        anim.sprites = Enumerable.Range(0, 4).Select(_ => Sprite.Create(tex, new Rect(0, 0, 1, 1), Vector2.zero, 100)).ToArray();
        // frame is the sprite rate per second: 8 shows each of the four sprites in turn.
        anim.frame = 8;
        // at 30 fps engine frame i shows sprite i*8/30 mod 4: 1/8 s each, a loop of 15 frames;
        // frames right on an edge (i*8/30 whole) are skipped, as float rounding may go either way
        for (int i = 1; i <= 60; i++)
        {
            EngineLoop.Step(1f / 30f);
            // For example frame 4 gives 32 / 30 = 1, sprite 1, and frame 16 gives 128 / 30 = 4,
            // which wraps to sprite 0.
            if (i * 8 % 30 != 0)
                Assert.Equal(i * 8 / 30 % 4, Array.IndexOf(anim.sprites, sr.sprite));
        }
    }

    [Fact]
    public void Lang_reads_a_language_from_a_resource_xml_and_gives_empty_for_unknown_keys()
    {
        // Reads the resource named lang for one language. A key missing in it gives an empty
        // string, and setLanguage reloads so the same key resolves in English.
        var lang = new Lang("lang", "Chinese");
        Assert.Equal("你好", lang.getString("hello"));
        Assert.Equal("", lang.getString("bye"));
        lang.setLanguage("lang", "English");
        Assert.Equal("Goodbye", lang.getString("bye"));
    }

    [Fact]
    public void ROHelper_parses_text_rows_times_and_angles()
    {
        // Only "" and "0" count as empty-or-zero, not "00". ParseInt returns 0 for text that is
        // not a whole number, including "".
        Assert.True(ROHelper.IsStringEmptyOr0("") && ROHelper.IsStringEmptyOr0("0"));
        Assert.False(ROHelper.IsStringEmptyOr0("00"));
        Assert.Equal((12, 0, 0), (ROHelper.ParseInt("12"), ROHelper.ParseInt("12a"), ROHelper.ParseInt("")));

        // The first row names the attributes and cells beyond them are ignored. A header alone
        // gives no rows, and a row shorter than the header throws.
        var rows = ROHelper.ConvertCsvListToListWithAttributes(new List<string[]> { new[] { "id", "name" }, new[] { "1", "axe" }, new[] { "2", "saw", "extra" } });
        Assert.Equal(new[] { "axe", "saw" }, rows.Select(r => r["name"]));
        Assert.Empty(ROHelper.ConvertCsvListToListWithAttributes(new List<string[]> { new[] { "id" } }));
        Assert.Throws<IndexOutOfRangeException>(() => ROHelper.ConvertCsvListToListWithAttributes(new List<string[]> { new[] { "id", "name" }, new[] { "1" } }));

        var list = new List<int> { 1, 2, 3, 4 };
        // Moves the element at 0 to sit before what was at index 3: [1,2,3,4] → [2,3,1,4]. Moving
        // 3 to 0 then gives [4,2,3,1].
        list.ListPlaceIndexTo(0, 3);
        Assert.Equal(new[] { 2, 3, 1, 4 }, list);
        // Shuffle returns a new list holding the same elements and leaves the source in its order.
        var shuffled = ROHelper.Shuffle(list);
        Assert.Equal(new[] { 2, 3, 1, 4 }, list);
        Assert.Equal(new[] { 1, 2, 3, 4 }, shuffled.OrderBy(x => x));
        list.ListPlaceIndexTo(3, 0);
        Assert.Equal(new[] { 4, 2, 3, 1 }, list);

        Assert.Equal("02m05s", ROHelper.ConvertTimeToStrMS(125));
        // Minutes are not folded into hours, so 6000 s is "100m00s".
        Assert.Equal("100m00s", ROHelper.ConvertTimeToStrMS(6000));
        // From 350 toward 10 by 5 the turn goes across 0, giving −5, that is 355. From 8 a step of
        // 5 would pass 10, so the result is 10.
        Assert.Equal(-5f, ROHelper.tweenToRotation(350, 10, 5));
        Assert.Equal(10f, ROHelper.tweenToRotation(8, 10, 5));
        Assert.True(ROHelper.IsLayerInLayerMask(3, 1 << 3));
        Assert.False(ROHelper.IsLayerInLayerMask(2, 1 << 3));
        // (3,4) has length 5, so extending 5 beyond it gives (6,8).
        Assert.Equal(new Vector2(6, 8), ROHelper.ExtendPoint1Point2By(Vector2.zero, new Vector2(3, 4), 5));
        Assert.True(ROHelper.FloatsNearValue(1f, 1.01f, 0.03f));
        // A difference equal to the margin, 1.5 − 1 = 0.5, does not count as near.
        Assert.False(ROHelper.FloatsNearValue(1f, 1.5f, 0.5f));
    }

    [Fact]
    public void ROHelper_works_out_bounds_screen_ratios_and_canvas_positions()
    {
        // Intersets2D ignores z: boxes 9 apart in z still overlap in x and y. A box at x −1.4 with
        // half-size 0.5 reaches −0.9, inside −1..1.
        Assert.True(ROHelper.Intersets2D(new Bounds(Vector3.zero, new Vector3(2, 2, 0)), new Bounds(new Vector3(1.5f, 0, 9), new Vector3(2, 2, 0))));
        Assert.False(ROHelper.Intersets2D(new Bounds(Vector3.zero, new Vector3(2, 2, 0)), new Bounds(new Vector3(3, 0, 0), new Vector3(2, 2, 0))));
        Assert.True(ROHelper.Intersets2D(new Bounds(Vector3.zero, new Vector3(2, 2, 0)), new Bounds(new Vector3(-1.4f, 0, 0), new Vector3(1, 1, 0))));
        var t = new GameObject("t").transform;
        t.position = new Vector3(10, 0, 0);
        t.localScale = new Vector3(2, 3, 1);
        Bounds world = t.TransformBounds(new Bounds(Vector3.zero, new Vector3(1, 1, 1)));
        Assert.Equal((new Vector3(10, 0, 0), new Vector3(2, 3, 1)), (world.center, world.size));
        Assert.Equal(8, new Bounds(Vector3.zero, Vector3.one).GetCorners().Distinct().Count());
        // y −5.5 lies 0.5 past the bottom edge at −5, within 0.1 × the height of 10 = 1.
        Assert.True(ROHelper.PositionIsAboveBoundsPercentage(new Vector3(0, -5.5f, 0), new Bounds(Vector3.zero, new Vector3(10, 10, 0)), 0.1f));

        Screen.width = 1080;
        Screen.height = 1080;
        var rect = new GameObject("r").AddComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0, 100);
        // At 1080×1080 placement and scale both come out as 0.56 of their values: y 100 → 56 and
        // scale 1 → 0.56.
        ROHelper.PlaceByScreenRatio(rect);
        Assert.Equal(56f, rect.anchoredPosition.y, 3);
        ROHelper.ScaleByScreenRatio(rect);
        Assert.Equal(0.56f, rect.localScale.x, 3);

        var canvas = new GameObject("canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        canvas.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(100, 0, 0);
        var panel = Child("panel", canvas);
        panel.transform.localPosition = new Vector3(50, 0, 0);
        var ui = Child("ui", panel).transform;
        panel.AddComponent<Image>();
        ui.gameObject.AddComponent<Image>();
        // Counts the panel's own Image and its child's: 2.
        Assert.Equal(2, ROHelper.GetComponentInSelfAndChildren<Image>(panel.transform, false).Count);
        Assert.Equal(new Vector2(1080, 1920), ROHelper.GetUIRootCanvasSize(ui));
        // A transform under no canvas gives a zero size.
        Assert.Equal(Vector2.zero, ROHelper.GetUIRootCanvasSize(t));
        // ui sits 50 right of the root canvas's origin through the panel, so the canvas point
        // (0,10) is (−50,10) in ui's space.
        Assert.Equal(new Vector3(-50, 10, 0), ROHelper.ConvertRootCanvasPositionToLocal(ui, new Vector2(0, 10)));

        var box = new GameObject("box").AddComponent<CircleCollider2D>();
        box.radius = 1;
        // Anchor (0,0) puts the collider's lower-left at (5,5); radius 1 moves its centre to
        // (6,6).
        ROHelper.Set2DWorldPositionByCollider2DWithAnchor(box, new Vector2(5, 5), Vector2.zero);
        Assert.Equal(new Vector3(6, 6, 0), box.transform.position);
    }

    [Fact]
    public void Coroutine_helpers_wait_in_real_time_and_run_on_a_hidden_object()
    {
        bool done = false;
        // With timeScale 0, WaitForRealSeconds(0.5) still ends on real time: not after 14 frames
        // (0.47 s), but after 16 (0.53 s).
        Time.timeScale = 0;
        I2.CoroutineManager.Start(Wait(() => done = true));
        Frames(14);
        Assert.False(done);
        Frames(2);
        Assert.True(done);
        // The runner object carries the hide-and-don't-save flags, and pInstance returns the same
        // object on every read.
        Assert.True((I2.CoroutineManager.FindObjectOfType<I2.CoroutineManager>().gameObject.hideFlags & HideFlags.HideAndDontSave) != 0);
        Assert.Same(I2.Loc.CoroutineManager.pInstance, I2.Loc.CoroutineManager.pInstance);
    }

    static System.Collections.IEnumerator Wait(Action then)
    {
        yield return CoroutineUtil.WaitForRealSeconds(0.5f);
        then();
    }

    [Fact]
    public void Singletons_find_or_make_one_instance_and_drop_duplicates()
    {
        // GetInstance is null until a ROTextHelper exists; then both accessors return that one.
        Assert.Null(Singleton<ROTextHelper>.GetInstance);
        var helper = new GameObject("text").AddComponent<ROTextHelper>();
        Assert.Same(helper, ROTextHelper.Instance);
        Assert.Same(helper, Singleton<ROTextHelper>.GetInstance);

        // read by another script before its own Awake, the bridge keeps itself
        var holder = new GameObject("early");
        holder.SetActive(false);
        holder.AddComponent<BridgeReader>();
        var early = holder.AddComponent<RONativeBridge>();
        holder.SetActive(true);
        Frames(1);
        Assert.Same(early, RONativeBridge.Instance);
        UnityEngine.Object.Destroy(holder);
        Frames(1);

        // Reading Instance after the early holder is destroyed still yields a bridge, whose
        // CallFromUnity returns "" for "rate".
        RONativeBridge bridge = RONativeBridge.Instance;
        Assert.Equal("", bridge.CallFromUnity("rate", "5"));
        // A second bridge is destroyed within a frame, and Instance keeps the first.
        var duplicate = new GameObject("bridge").AddComponent<RONativeBridge>();
        Frames(1);
        Assert.True(duplicate == null);
        Assert.Same(bridge, RONativeBridge.Instance);
    }

    [Fact]
    public void Small_components_bind_texts_scale_tall_screens_and_click_with_sound()
    {
        var source = new GameObject("source").AddComponent<Text>();
        source.text = "7";
        var go = new GameObject("bound");
        go.SetActive(false);
        var bound = go.AddComponent<Text>();
        // The binding is set while the object is inactive, so the first copy happens on
        // activation. Numeric text is formatted as a number ("7" → "x07") and other text is
        // inserted as is ("abc" → "xabc").
        go.AddComponent<text_bind>().bind_text = source;
        go.GetComponent<text_bind>().format = "x{0:00}";
        go.SetActive(true);
        Assert.Equal("x07", bound.text);
        source.text = "abc";
        Frames(1);
        Assert.Equal("xabc", bound.text);

        Screen.width = 1125;
        Screen.height = 2436;
        var tall = new GameObject("notch").AddComponent<RectTransform>();
        tall.gameObject.AddComponent<iphoneXFilter>();
        // At 1125×2436, iphoneXFilter scales the rect to 0.2 after one frame.
        Frames(1);
        Assert.Equal(0.2f, tall.localScale.x);

        var button = new GameObject("button").AddComponent<Button>();
        var sound = button.gameObject.AddComponent<ROButtonWithSound>();
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Captures console output; only the press on the interactable button logs the sound line,
        // and the finally block restores the console.
        Console.SetOut(log);
        try
        {
            sound.OnPointerDown(new PointerEventData());
            button.interactable = false;
            sound.OnPointerDown(new PointerEventData());
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("playing button sound"));
    }
}
