/*
 * Builds the whole game scene in code. Build makes a shared blank texture and a silent clip,
 * registers two popout window prefabs, then creates an inactive root and adds each GameScript part
 * beneath it, storing every reference on GameScript and on the returned Scene. The build order
 * matters: the pools come before the player, which takes two pool sources; the player comes before
 * the field, which moves spot target 77; and the field comes before the tutorial, which uses the
 * dummy and the machines. The root is activated only at the end. Set writes non-public fields by
 * reflection where no public field exists.
 */
using System.Collections.Generic;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the engine would load it: every object under one root that
/// is built inactive, inspector fields set, then activated so Awake and OnEnable run with them set.
/// Blank sprites and clips stand where the art and sound are missing. The tests use this too.
/// </summary>
public class Scene
{
    public GameScript game;
    public GameObject root, playerObject, attack, actionButton, joystickObject;
    public tuto_object dummy;
    public object_script crate, safe;
    public object_mob_script mob, fireMob, lastBoss;
    public object_machine[] machines;
    public GameObject npc, spot, spot77;
    public LogoEnd logo;
    public share_control shareControl;
    public share shareScreen;
    public ZombieWifeExternal purchases;
    public ZombieLocationManager language;
    public ImageLacation languageImages;
    public ROTopUIController topUI;

    /// <summary>
    /// Reads game._world on every access, so it follows any later change to that field. It throws
    /// until Build has set game.
    /// </summary>
    public world_stats world => game._world;
}

public static class SceneBuilder
{
    /// <summary>
    /// One 1x1 texture is shared by every Blank sprite and replaced on each Build call. Sprites
    /// from an earlier build keep the old texture.
    /// </summary>
    static Texture2D blankTexture;
    /// <summary>
    /// A one-sample clip that every Clips entry points to, one instance repeated.
    /// </summary>
    static AudioClip silence;

    public static Scene Build()
    {
        // Both must exist before any builder below calls Blank, Sprites or Clips.
        blankTexture = new Texture2D(1, 1);
        silence = AudioClip.Create("blank", 1, 1, 44100, false);
        // The popout prefabs are built outside the scene root and exist before the scene itself.
        RegisterPopout("Windows/PopoutConfirm");
        RegisterPopout("Windows/PopoutMessage");

        var s = new Scene();
        s.root = new GameObject("scene");
        // Children created active under this root stay inactive in the hierarchy until the root is
        // switched on. Those built with active false stay hidden even after that.
        s.root.SetActive(false);
        Transform r = s.root.transform;

        // GameScript first, so h.script is set before any other Awake or OnEnable
        s.game = Add<GameScript>("GameScript", r);
        var g = s.game;
        // all_stats comes first because BuildBattle takes it as an argument.
        g._all_stats = BuildAllStats(r);
        g._inven_stats = BuildInventory(r);
        g._player_stats = BuildPlayerStats(r);
        g._store_stats = Add<store_stats>("store_stats", r);
        g._quest = BuildQuests(r);
        g._battle = BuildBattle(r, g._all_stats);
        g._AD = Add<AD_script>("AD", r);
        // The ads manager sits on the same object as AD_script.
        g._AD.ads_manager = g._AD.gameObject.AddComponent<AdsManager>();
        // The pools must exist before BuildPlayer, which reads the sources of pools 3 and 4.
        g._objPool = BuildPools(r);
        g._world = BuildWorld(r);
        BuildPlayer(s, r);
        BuildField(s, r);
        g._tuto = BuildTutorial(s, r);
        BuildServices(s, r);

        // This single activation wakes every component under the root. Objects built hidden stay
        // hidden.
        s.root.SetActive(true);
        return s;
    }

    // ---------------------------------------------------------------- helpers
    static GameObject Obj(string name, Transform parent, float x = 0, bool active = true, string tag = null)
    {
        // Only the local x is set, so y and z stay 0 relative to the parent. The object is
        // deactivated after parenting, so it is hidden even under an active parent.
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, 0, 0);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, bool active = true) where T : Component
    {
        return Obj(name, parent, x, active).AddComponent<T>();
    }

    /// <summary>
    /// Names run from prefix plus 0 upward, for example "ui_0" to "ui_37" for 38 objects.
    /// </summary>
    static GameObject[] Objs(string prefix, int n, Transform parent, bool active)
    {
        var arr = new GameObject[n];
        for (int i = 0; i < n; i++) arr[i] = Obj(prefix + i, parent, 0, active);
        return arr;
    }

    static T[] Many<T>(string prefix, int n, Transform parent) where T : Component
    {
        var arr = new T[n];
        // Every element is an active child named prefix plus its index, each with a fresh
        // component of type T.
        for (int i = 0; i < n; i++) arr[i] = Add<T>(prefix + i, parent);
        return arr;
    }

    // A blank sprite with its own name, so what shows can be told apart.
    static Sprite Blank(string name)
    {
        // A 1-pixel rect with a centred pivot at 100 pixels per unit makes each sprite 0.01 units
        // wide.
        Sprite sprite = Sprite.Create(blankTexture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
        sprite.name = name;
        return sprite;
    }

    static Sprite[] Sprites(string prefix, int n)
    {
        var arr = new Sprite[n];
        // Names join prefix and index with an underscore, such as "talk_0".
        for (int i = 0; i < n; i++) arr[i] = Blank(prefix + "_" + i);
        return arr;
    }

    static AudioClip[] Clips(int n)
    {
        var arr = new AudioClip[n];
        // Every entry is the same silent clip.
        for (int i = 0; i < n; i++) arr[i] = silence;
        return arr;
    }

    static CircleCollider2D Collider(GameObject go, float radius, bool trigger)
    {
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    // What the engine's serializer does for private [SerializeField] fields.
    public static void Set(object target, string field, object value)
    {
        // A misspelt field name makes GetField return null, and the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .SetValue(target, value);
    }

    // hp bar, frame and grade frame that every breakable object carries
    static void HpBar(GameObject go, out GameObject bar, out GameObject frame, out SpriteRenderer grade)
    {
        // The bar is nested in the frame, and the grade renderer sits on the frame. The out
        // parameters write straight into the caller's component fields.
        frame = Obj("hp_frame", go.transform);
        bar = Obj("hp_bar", frame.transform);
        grade = frame.AddComponent<SpriteRenderer>();
    }

    // ---------------------------------------------------------------- data tables
    static all_stats BuildAllStats(Transform r)
    {
        var a = Add<all_stats>("all_stats", r);
        // 47 rows, so the special objects 39, 44 and 45 have theirs
        a.object_arr = new all_stats.object_stats[47];
        for (int i = 0; i < a.object_arr.Length; i++)
        {
            // Default rows cycle their grade through 0, 1 and 2, and the first drop source through
            // 0 to 3, matching the four source rows. For example, row 5 gets grade 2 and
            // drop_source {1, 3}.
            a.object_arr[i] = new all_stats.object_stats { name = "object " + i, grade = i % 3, exp = 4, max_hp = 40, drop_num = 1, drop_source = new[] { i % 4, 3 } };
        }
        // Row 0 is what the tutorial dummy uses, and row 1 is what the crate uses through its
        // object_num.
        a.object_arr[0] = new all_stats.object_stats { name = "tutorial dummy", grade = 0, exp = 5, max_hp = 30, drop_num = 1, drop_source = new[] { 0, 3 } };
        a.object_arr[1] = new all_stats.object_stats { name = "crate", grade = 1, exp = 4, max_hp = 40, drop_num = 2, drop_source = new[] { 1, 3, 2, 2 } };
        // the safe takes more than 100 damage before it breaks
        a.object_arr[39] = new all_stats.object_stats { name = "fallen angel safe", grade = 2, exp = 20, max_hp = 150, drop_num = 1, drop_source = new[] { 3, 3 } };
        // Rows 44 and 45 are picked by the fire mob and the last boss through their object_num.
        a.object_arr[44] = new all_stats.object_stats { name = "fire mob", grade = 2, exp = 10, max_hp = 40, drop_num = 1, drop_source = new[] { 2, 3 } };
        a.object_arr[45] = new all_stats.object_stats { name = "last boss", grade = 2, exp = 30, max_hp = 60, drop_num = 1, drop_source = new[] { 3, 3 } };
        a.source_arr = new all_stats.source_stats[4];
        for (int i = 0; i < a.source_arr.Length; i++)
        {
            // Source rows 0 to 3 take grades 0 to 3 and sell prices 10, 20, 30 and 40.
            a.source_arr[i] = new all_stats.source_stats { grade = i, weight = 1, sprite = Blank("source_" + i), sprite_up = Blank("source_up_" + i), sell_price = 10 * (i + 1) };
        }
        a.item_arr = new all_stats.item_stats[30];
        for (int i = 0; i < a.item_arr.Length; i++)
        {
            // All 30 items weigh nothing and cost 100.
            a.item_arr[i] = new all_stats.item_stats { name = "item " + i, weight = 0, sprite = Blank("item_" + i), buy_price = 100, effect = 0 };
        }
        a.cart_arr = new[]
        {
            new all_stats.cart_stats { name = "hand cart", weight = 20, get_icon = Obj("cart_icon_0", a.transform) },
            new all_stats.cart_stats { name = "big cart", open_price = 1000, gold_price = 1000, weight = 50, get_icon = Obj("cart_icon_1", a.transform) },
        };
        // The boss objects are built hidden under all_stats.
        a.enermy_arr = new[]
        {
            new all_stats.enermy { enermy_object = Obj("boss_0", a.transform, 0, false), level = 3, hp = 30, exp = 10, atk = 1, enermy_face = Blank("enermy_face_0"), gage_decrement = 0.01f },
            new all_stats.enermy { enermy_object = Obj("boss_1", a.transform, 0, false), level = 6, hp = 60, exp = 20, atk = 2, enermy_face = Blank("enermy_face_1"), gage_decrement = 0.02f },
        };
        a.vaccine_arr = new[] { new all_stats.vaccine { drug = 10, gold = 100 } };
        // Empty, so there are no machine UI rows.
        a.machine_ui_arr = new all_stats.machine_ui[0];
        a.machine_upgrade_arr = new all_stats.machine_upgrade[10];
        for (int i = 0; i < a.machine_upgrade_arr.Length; i++)
        {
            // Upgrade level i needs 5 + i of each item, so level 0 needs 5 and level 9 needs 14.
            a.machine_upgrade_arr[i] = new all_stats.machine_upgrade { item0 = 1, item0_max = 5 + i, item1 = 2, item1_max = 5 + i };
        }
        a.zombie_group_arr = new[]
        {
            new all_stats.zombie_group { zombie_group_arr = new[]
            {
                new all_stats.zombie_stats { open = 1, image = Obj("zombie_image_0", a.transform), name = "zombie 0", sprite = Blank("zombie_0") },
                new all_stats.zombie_stats { open = 0, image = Obj("zombie_image_1", a.transform), name = "zombie 1", sprite = Blank("zombie_1") },
            } },
        };
        // Each machine group has ten values, one per upgrade level.
        a.machine_arr = new[]
        {
            new all_stats.machine_group { group_name = "gold", num = new[] { 5, 10, 20, 30, 40, 50, 60, 70, 80, 90 } },
            new all_stats.machine_group { group_name = "drug", num = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } },
        };
        a.zombie_color_basic = new GameObject[0];
        a.zombie_waiting_time = new GameObject[0];
        a.cookie_price_arr = new[] { 100, 300, 500 };
        return a;
    }

    static inven_stats BuildInventory(Transform r)
    {
        var inv = Add<inven_stats>("inven_stats", r);
        inv.inven_arr = new inven_stats.inven[6];
        for (int i = 0; i < inv.inven_arr.Length; i++)
        {
            // The six slots start hidden with an Image each. The count text is a sibling under
            // inven_stats, not a child of its slot.
            var slot = Obj("inven_" + i, inv.transform, 0, false);
            slot.AddComponent<Image>();
            inv.inven_arr[i] = new inven_stats.inven { inven_object = slot, inven_num_object = Obj("num", slot.transform), inven_num_text = Add<Text>("inven_num_" + i, inv.transform) };
        }
        inv.pocket_arr = new inven_stats.pocket[3];
        for (int i = 0; i < inv.pocket_arr.Length; i++)
        {
            var slot = Obj("pocket_" + i, inv.transform, 0, false);
            slot.AddComponent<Image>();
            inv.pocket_arr[i] = new inven_stats.pocket { pocket_object = slot };
        }
        return inv;
    }

    static player_stats BuildPlayerStats(Transform r)
    {
        var p = Add<player_stats>("player_stats", r);
        p.gameObject.AddComponent<AudioSource>();
        // Row order hp, attack, speed gives the skill indices 0, 1 and 2.
        string[] names = { "hp", "attack", "speed" };
        p.player_arr = new player_stats.player_stats_arr[3];
        for (int i = 0; i < 3; i++)
        {
            p.player_arr[i] = new player_stats.player_stats_arr
            {
                name = names[i], max_skilllevel = 10, text_skilllevel = Add<Text>("skill_level_" + i, p.transform),
                gage_skillexp = Add<Image>("skill_gage_" + i, p.transform), max = Obj("skill_max_" + i, p.transform, 0, false),
            };
        }
        p.text_level_point = Add<Text>("level_point", p.transform);
        p.atk_on_object = Obj("atk_on", p.transform, 0, false);
        p.text_atk_plustime = Add<Text>("atk_plustime", p.transform);
        p.player_level = 1;
        p.text_player_level = Add<Text>("player_level", p.transform);
        p.icon_levelup = Obj("icon_levelup", p.transform, 0, false);
        p.gage_player_exp = Add<Image>("exp_gage", p.transform);
        p.player_atk = 10;
        p.player_def = 2;
        p.player_speed = 3;
        p.atklevelplus = 2;
        p.hplevelplus = 1;
        p.speedlevelplus = 0.5f;
        p.speed_down = 1;
        // Eleven entries, all the same silent clip.
        p.sound_effect = Clips(11);
        return p;
    }

    static quest_stats BuildQuests(Transform r)
    {
        var q = Add<quest_stats>("quest_stats", r);
        q.button_arr = Sprites("quest_button", 2);
        q.quest_arr = new quest_stats.quest[30];
        for (int i = 0; i < q.quest_arr.Length; i++)
        {
            var button = Obj("quest_button_" + i, q.transform);
            button.AddComponent<Image>();
            q.quest_arr[i] = new quest_stats.quest
            {
                // hits (0) count fast, the first kill (28) and level-up (19) complete theirs
                achievement = i == 0 ? 3 : i == 19 || i == 28 ? 1 : 5,
                gage = Add<Image>("quest_gage_" + i, q.transform), text_ing = Add<Text>("quest_text_" + i, q.transform), button = button,
                icon_complete = Obj("quest_complete_" + i, q.transform, 0, false), icon_reward = Obj("quest_reward_" + i, q.transform),
                icon_good = Obj("quest_good_" + i, q.transform, 0, false),
            };
        }
        q.quest_alarm = Obj("quest_alarm", q.transform, 0, false);
        q.text_setup = new Text[0];
        // Four quest tabs, all active.
        q.tab_arr = Objs("quest_tab_", 4, q.transform, true);
        q.quest_sub_arr = new quest_stats.quest_sub[2];
        for (int i = 0; i < q.quest_sub_arr.Length; i++)
        {
            q.quest_sub_arr[i] = new quest_stats.quest_sub
            {
                max = 3, reward_type = i == 0 ? (int)currency.gold : (int)currency.dia, reward = i == 0 ? 100 : 1, reward_per_level = 20,
                gage = Add<Image>("sub_gage_" + i, q.transform), text_gage = Add<Text>("sub_text_" + i, q.transform),
                text_level = Add<Text>("sub_level_" + i, q.transform), icon_alarm = Obj("sub_alarm_" + i, q.transform, 0, false),
                text_reward = Add<Text>("sub_reward_" + i, q.transform),
            };
        }
        return q;
    }

    static battle_script BuildBattle(Transform r, all_stats a)
    {
        var b = Add<battle_script>("battle", r);
        // Two of each battle widget. The field names are used as they stand.
        b.bttale_hp_bar = Many<Image>("battle_hp_bar_", 2, b.transform);
        b.battle_hp_text = Many<Text>("battle_hp_text_", 2, b.transform);
        b.battle_lv_text = Many<Text>("battle_lv_text_", 2, b.transform);
        b.bttale_punch_gage = Add<Image>("punch_gage", b.transform);
        b.enermy_face_object = Obj("enermy_face", b.transform);
        return b;
    }

    static ObjectPoolManager BuildPools(Transform r)
    {
        var m = Add<ObjectPoolManager>("pool", r);
        GameObject gold = Obj("gold_effect", m.transform, 0, false);
        // The gold effect gets three digit renderers and the pill effect two, each digit an active
        // child with a SpriteRenderer.
        gold.AddComponent<destroy_gold_effect>().num = Digits(gold, 3);
        GameObject pill = Obj("pill_effect", m.transform, 0, false);
        pill.AddComponent<destroy_pill_effect>().num = Digits(pill, 2);
        GameObject zhp = Obj("ZHP_effect", m.transform, 0, false);
        zhp.AddComponent<destroy_object>();
        GameObject broken = Obj("effect_broken", m.transform, 0, false);
        broken.AddComponent<destroy_object>();
        // The coin source is tagged "coin" and kept hidden, as every pool source is.
        GameObject coin = Obj("field_coin_00", m.transform, 0, false, "coin");
        // a light coin: its launch makes a short hop that lands within reach
        coin.AddComponent<Rigidbody2D>().mass = 0.2f;
        Collider(coin, 0.2f, false);
        coin.AddComponent<Animator>();
        coin.AddComponent<effect_field_coin_script>();
        // The index order matters: BuildPlayer takes pools[3] (broken) and pools[4] (coin). The
        // last argument is each pool's maxAmount.
        m.pools = new[] { Pool(m, gold, 5), Pool(m, pill, 5), Pool(m, zhp, 5), Pool(m, broken, 3), Pool(m, coin, 20) };
        return m;
    }

    static GameObject[] Digits(GameObject parent, int n)
    {
        var arr = Objs("num_", n, parent.transform, true);
        foreach (var d in arr) d.AddComponent<SpriteRenderer>();
        return arr;
    }

    static ObjectPool Pool(ObjectPoolManager m, GameObject source, int max)
    {
        // Each pool gets its own active folder object under the manager, named after its source.
        return new ObjectPool { source = source, maxAmount = max, folder = Obj(source.name + "_folder", m.transform) };
    }

    static world_stats BuildWorld(Transform r)
    {
        var w = Add<world_stats>("world", r);
        Transform t = w.transform;
        w.gameObject.AddComponent<AudioSource>();
        // The player starts with 100 HP.
        w.player_HP = 100;
        w.machine_level = new int[3];
        w.each_achieve = new int[3];
        w.drinkbtn = Obj("drinkbtn", t, 0, false);
        w.actionbutton_icon = Obj("actionbutton_icon", t);
        w.actionbutton_icon.AddComponent<Image>();
        w.itemget_object = Objs("itemget_", 5, t, false);
        foreach (var o in w.itemget_object) o.AddComponent<Image>();
        w.autoplayhint = Objs("autoplayhint_", 3, t, false);
        w.itemget_text = Many<Text>("itemget_text_", 5, t);
        w.num_image = Sprites("num_image", 10);
        w.object_hpbar_frame = Sprites("object_hpbar_frame", 3);
        w.action_icon = Sprites("action_icon", 3);
        w.sound_menu = Clips(2);
        w.sound_effect = Clips(18);
        // All 38 screens and 17 sub-screens start hidden. Status lists those switched on, and
        // BuildServices puts the share screen on ui_arr[36].
        w.ui_arr = Objs("ui_", 38, t, false);
        w.ui_sub_arr = Objs("ui_sub_", 17, t, false);
        w.effect_arr = Objs("effect_", 9, t, false);
        w.effect_success_object = Obj("effect_success", t, 0, false);
        w.effect_complete_object = Obj("effect_complete", t, 0, false);
        w.effect_level_object = Obj("effect_level", t, 0, false);
        w.effect_damage_object = Obj("effect_damage", t, 0, false);
        w.systemtext = Add<Text>("systemtext", t, 0, false);
        // All 23 entries get a numbered placeholder first, then five are overwritten with real
        // messages.
        w.systemtext_arr = new string[23];
        for (int i = 0; i < w.systemtext_arr.Length; i++) w.systemtext_arr[i] = "system text " + i;
        w.systemtext_arr[0] = "Too heavy: nothing more fits in the cart";
        w.systemtext_arr[1] = "The inventory is full";
        w.systemtext_arr[4] = "Not enough level points";
        w.systemtext_arr[17] = "The zombie tide blocks this teleport";
        w.systemtext_arr[22] = "The redeem code was refused";
        w.text_gold = Add<Text>("text_gold", t);
        w.text_dia = Add<Text>("text_dia", t);
        w.text_drug = Add<Text>("text_drug", t);
        w.text_weight = Add<Text>("text_weight", t);
        w.text_player_HP = Add<Text>("text_player_HP", t);
        w.text_generator = Add<Text>("text_generator", t);
        w.text_atk = Add<Text>("text_atk", t);
        w.text_def = Add<Text>("text_def", t);
        w.text_speed = Add<Text>("text_speed", t);
        w.minimee_arr = Objs("minimee_", 4, t, false);
        w.fever_time = 10;
        w.gift_dia = new[] { 60, 400, 5000 };
        w.redeem_dia = 50;
        w.loading_panel = Obj("loading_panel", t);
        return w;
    }

    // ---------------------------------------------------------------- player and field
    static void BuildPlayer(Scene s, Transform r)
    {
        GameObject p = Obj("player", r, 0, true, "Player");
        s.playerObject = p;
        // A drag of 10 damps the player's body.
        p.AddComponent<Rigidbody2D>().drag = 10;
        Collider(p, 0.5f, false);
        var pl = p.AddComponent<player>();
        s.game._player = pl;
        pl.player_object_one = p;
        pl.player_object = Obj("player_sprite", p.transform);
        pl.player_object.AddComponent<Animator>();
        pl.trush_object = Obj("trash", p.transform);
        pl.trush_object.AddComponent<Animator>();
        pl.cart_object = Objs("cart_", 2, p.transform, true);
        foreach (var c in pl.cart_object) c.AddComponent<Animator>();
        // The attack spot sits 1.2 units ahead of the player's origin.
        pl.atk_spot = Obj("atk_spot", p.transform, 1.2f);
        pl.frame_talk = Obj("frame_talk", p.transform, 0, false);
        pl.sprite_talk = Obj("sprite_talk", pl.frame_talk.transform);
        pl.sprite_talk.AddComponent<SpriteRenderer>();
        pl.talk = Sprites("talk", 24);

        // the attack's hit box: the host opens it while the attack animation would
        s.attack = Obj("attack_col", r, 0, false, "attack_col");
        // The hit box is parented to the root, not the player, and starts hidden until Host opens
        // it.
        Collider(s.attack, 0.4f, true);
        pl.atk_object = s.attack;
        // These are the pool sources themselves: the broken effect and the field coin.
        pl.effect_broken = s.game._objPool.pools[3].source;
        pl.effect_field_coin = s.game._objPool.pools[4].source;

        Transform ui = Obj("controls", r).transform;
        var left = Obj("btn_left", ui);
        var right = Obj("btn_right", ui);
        // Host.Press reports the button's world x, so the action button's press lands at x 900.
        s.actionButton = Obj("btn_action", ui, 900);
        s.actionButton.AddComponent<chr_action>();
        pl.btn_move = new[] { left, right, s.actionButton };
        foreach (var b in pl.btn_move) b.AddComponent<Image>();
        pl.btn_move_downimg = Sprites("btn_move_downimg", 6);
        s.joystickObject = Obj("joystick", ui, 200);
        // At x 200 with radius 100, a full axis of 1 puts the pointer at 300.
        pl.joystick = s.joystickObject.AddComponent<chr_joystick>();
        pl.joystick.radius = 100;
        // m_goAutoPlayHint is not public, so it is written through Set.
        Set(pl, "m_goAutoPlayHint", Obj("autoplay_hint", ui, 0, false));

        // spot targets, by spot number (70 and 77 are named by the code)
        pl.spot_object = new GameObject[78];
        Transform spots = Obj("spot_targets", r).transform;
        // Target i sits at x 100 + 10i, so target 70 is at 800. Target 77 is later moved to 40 by
        // BuildField.
        for (int i = 0; i < pl.spot_object.Length; i++) pl.spot_object[i] = Obj("spot_target_" + i, spots, 100 + 10 * i);
    }

    static void BuildField(Scene s, Transform r)
    {
        // the ground: its top is where the player stands (y 0); the field's triggers sit just above
        // it, so none touches it
        GameObject ground = Obj("ground", r);
        // Worked example: a box 1 unit tall centred at y -1 has its top at -0.5. That is where the
        // player's 0.5-radius circle, centred at 0, rests.
        ground.transform.localPosition = new Vector3(0, -1, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(2000, 1);
        Transform f = Obj("field", r).transform;
        // Raising the field by 0.1 puts the bottom of each 0.5-radius trigger at -0.4, clear of
        // the ground's top at -0.5.
        f.localPosition = new Vector3(0, 0.1f, 0);

        // The npc and the spots lie to the left of the player at -4, -8 and -12. Everything
        // breakable lies to the right.
        s.npc = Obj("01_buyer_h2", f, -4, true, "npc");
        Collider(s.npc, 0.5f, true);
        s.spot = Obj("spot_1", f, -8, true, "spot");
        Collider(s.spot, 0.5f, true);
        var icon = s.spot.AddComponent<spot_icon_script>();
        icon.spot_num = 1;
        icon.GPS_target = 1;
        // spot 77 asks for an interstitial ad, then teleports to the field's far end
        s.spot77 = Obj("spot_77", f, -12, true, "spot");
        Collider(s.spot77, 0.5f, true);
        icon = s.spot77.AddComponent<spot_icon_script>();
        icon.spot_num = 77;
        icon.GPS_target = 2;
        // x 40 lies past the last boss at 36.
        s.game._player.spot_object[77].transform.localPosition = new Vector3(40, 0, 0);

        GameObject d = Breakable("tutorial_dummy", f, 4);
        s.dummy = d.AddComponent<tuto_object>();
        HpBar(d, out s.dummy.hp_bar, out s.dummy.hp_frame, out s.dummy.hp_grade_frame);

        GameObject c = Breakable("crate", f, 24);
        s.crate = c.AddComponent<object_script>();
        // object_num picks the row in all_stats.object_arr, and row 1 is the crate.
        s.crate.object_num = 1;
        HpBar(c, out s.crate.hp_bar, out s.crate.hp_frame, out s.crate.hp_grade_frame);

        // Object number 2 uses a default row: grade 2, 40 HP and drop_source {2, 3}.
        s.mob = Mob("slime", f, 20, 2);

        // the safe (object 39), the fire mob (44, starts fever) and the last boss (45, ends the game)
        GameObject sf = Breakable("safe", f, 28);
        s.safe = sf.AddComponent<object_script>();
        s.safe.object_num = 39;
        // The safe uses row 39 of object_arr, and safe_num is also set to 1.
        s.safe.safe_num = 1;
        HpBar(sf, out s.safe.hp_bar, out s.safe.hp_frame, out s.safe.hp_grade_frame);
        s.fireMob = Mob("fire_mob", f, 32, 44);
        s.lastBoss = Mob("last_boss", f, 36, 45);

        // gold, drug and generator machines
        s.machines = new object_machine[3];
        for (int i = 0; i < 3; i++)
        {
            // The machines sit at x 8, 12 and 16. The "machine" tag replaces the "object" tag that
            // Breakable set.
            GameObject go = Breakable("machine_" + i, f, 8 + 4 * i);
            go.tag = "machine";
            s.machines[i] = go.AddComponent<object_machine>();
            s.machines[i].machine_num = i;
        }
    }

    static object_mob_script Mob(string name, Transform parent, float x, int num)
    {
        GameObject go = Breakable(name, parent, x);
        var mob = go.AddComponent<object_mob_script>();
        mob.object_num = num;
        HpBar(go, out mob.hp_bar, out mob.hp_frame, out mob.hp_grade_frame);
        return mob;
    }

    static GameObject Breakable(string name, Transform parent, float x)
    {
        // Each breakable is tagged "object", carries a 0.5-radius trigger and has an Animator.
        GameObject go = Obj(name, parent, x, true, "object");
        Collider(go, 0.5f, true);
        go.AddComponent<Animator>();
        return go;
    }

    static Tutorial_script BuildTutorial(Scene s, Transform r)
    {
        var tu = Add<Tutorial_script>("tutorial", r);
        Transform t = tu.transform;
        tu.tutorial_frame_object = Obj("tutorial_frame", t);
        // Eight stages, each with its own title, plan, bars and show and hide objects.
        tu.tutorial_arr = new Tutorial_script.tutorial[8];
        for (int i = 0; i < 8; i++)
        {
            tu.tutorial_arr[i] = new Tutorial_script.tutorial
            {
                // stage 0 is breaking the dummy
                tuto_object = i == 0 ? s.dummy.gameObject : Obj("tuto_object_" + i, t, 0, false),
                plan_title = Add<Text>("plan_title_" + i, t), plan = Add<Text>("plan_" + i, t),
                complete_bar = Obj("complete_bar_" + i, t, 0, false), sign_object = Obj("sign_" + i, t, 0, false),
                hideObjects = new[] { Obj("stage_hide_" + i, t) }, showObjects = new[] { Obj("stage_show_" + i, t, 0, false) },
                otherUseObject = Obj("other_use_" + i, t),
            };
        }
        // repair 0 fixes the generator machine (stage 3), 1 the drug machine (stage 2) and 2 the gold
        // machine (stage 1), each with that source in the inventory (the dummy drops source 0)
        tu.repair_machine = new int[3];
        tu.machine_onoff_arr = new Tutorial_script.machine_onoff[3];
        // Entry i takes machine 2 - i and source 2 - i, so entry 0 pairs the generator machine
        // with source 2 and entry 2 pairs the gold machine with source 0.
        int[] machine = { 2, 1, 0 };
        int[] material = { 2, 1, 0 };
        for (int i = 0; i < 3; i++)
        {
            tu.machine_onoff_arr[i] = new Tutorial_script.machine_onoff
            {
                broken_machine = Obj("broken_machine_" + i, t), material_num = material[i],
                repaired_machine = new[] { s.machines[machine[i]].gameObject },
            };
        }
        tu.tuto_7_sign_sub = Obj("tuto_7_sign_sub", t, 0, false);
        // Both of these fields are set through Set because they are not public.
        Set(tu, "btnAniGo", Obj("btn_ani", t, 0, false));
        Set(tu, "playFiger", Obj("play_finger", t));
        return tu;
    }

    // ---------------------------------------------------------------- services and screens
    static void BuildServices(Scene s, Transform r)
    {
        s.purchases = Add<ZombieWifeExternal>("PurchasedManager", r);

        // the share screen is world screen 36: hidden until the player opens it
        s.shareScreen = s.game._world.ui_arr[36].AddComponent<share>();
        // The share component sits on a hidden screen, so it is not woken until that screen is
        // shown.
        s.shareScreen.world_stats = s.game._world;
        s.shareScreen.share_button = Add<Button>("share_button", s.shareScreen.transform);
        s.shareScreen.achievement_text = Add<Text>("achievement_text", s.shareScreen.transform);
        s.shareScreen.vaccine_progress = new List<Text>(Many<Text>("vaccine_progress_", 3, s.shareScreen.transform));

        s.shareControl = Add<share_control>("share_control", r);
        s.shareControl._androidGameProgressButton = Obj("share_open_button", s.shareControl.transform, 0, false);
        s.shareControl._iosGameProgressButton = Obj("share_ios_button", s.shareControl.transform, 0, false);
        s.shareControl.redeemBtn = Obj("redeem_button", s.shareControl.transform, 0, false);
        s.shareControl.redeemHintText = Add<Text>("redeem_hint", s.shareControl.transform);

        GameObject lang = Obj("language", r, 0, false);
        s.languageImages = lang.AddComponent<ImageLacation>();
        // These four fields are not public, so they are written through Set.
        Set(s.languageImages, "fanlist", Sprites("fanlist", 2));
        Set(s.languageImages, "fanImagelist", new Sprite[0]);
        Set(s.languageImages, "imageList", Many<Image>("language_image_", 2, lang.transform));
        Set(s.languageImages, "spriteList", new SpriteRenderer[0]);
        var setLanguage = lang.AddComponent<SetLanguage>();
        s.language = lang.AddComponent<ZombieLocationManager>();
        Set(s.language, "m_setlanguage", setLanguage);
        Set(s.language, "m_setImage", s.languageImages);
        // The language object is switched on here, but the root is still inactive. Its components
        // wake only when the root is activated at the end of Build.
        lang.SetActive(true);

        s.logo = Add<LogoEnd>("logo", r);

        s.topUI = Add<ROTopUIController>("top_ui", r);
        s.topUI.rateUI = Obj("rate_ui", s.topUI.transform, 0, false).transform;
        // Both panels start hidden and are stored as transforms.
        s.topUI.thankSupportUI = Obj("thank_support_ui", s.topUI.transform, 0, false).transform;
    }

    // A popout window prefab: canvas, black layer, window with title, message and three buttons.
    public static void RegisterPopout(string path)
    {
        // The object takes the path after the first slash: "Windows/PopoutConfirm" gives
        // "PopoutConfirm". A path with no slash keeps its full name, since IndexOf gives -1 and
        // adding 1 gives 0.
        var go = new GameObject(path.Substring(path.IndexOf('/') + 1));
        // Kept inactive and outside the scene root, so the window acts only as a template.
        go.SetActive(false);
        var p = go.AddComponent<ROPopoutController>();
        GameObject canvas = Obj("canvas", go.transform);
        p.rootCanvas = canvas.AddComponent<Canvas>();
        p.blackLayer = Add<Image>("black_layer", canvas.transform);
        GameObject window = Obj("window", canvas.transform);
        // The window gets a RectTransform, and its CanvasGroup is what alertWindow holds.
        window.AddComponent<RectTransform>();
        p.alertWindow = window.AddComponent<CanvasGroup>();
        p.titleText = Add<Text>("title", window.transform);
        p.messageText = Add<Text>("message", window.transform);
        p.confirmButton = Add<Button>("confirm", window.transform);
        p.cancelButton = Add<Button>("cancel", window.transform);
        p.okayButton = Add<Button>("okay", window.transform);
        // The prefab is registered under the full path, slash included.
        Resources.Register(path, go);
    }
}
