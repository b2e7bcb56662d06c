/*
 * After a one-frame delay, Start restores money, player, quest, inventory and pocket values from
 * comma-joined lists kept in SecurityPlayerPrefs. It then redraws the panels and runs the quest,
 * tutorial and time checks in a fixed order. Most check_ methods redraw one panel from the shared
 * fields. For money, inventory and pocket they also write the same lists back and flush, so every
 * save_list key and value order must match its load_list partner. Screens, effects and sounds are
 * picked by index into inspector arrays, and an effect restarts by switching its object off and
 * on. Purchase callbacks add diamonds through one path that saves. Pausing or quitting passes to
 * singletone to record the time.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's state (money, survival values, player position) and its screens, effects and
/// sounds. Loads the save one frame after every Start has run.
/// </summary>
public class world_stats : MonoBehaviour
{
    /// <summary>
    /// Saved together as the Money_data list in this order; load_data, check_moneyData and their
    /// lambdas must keep gold, dia, drug in the same positions.
    /// </summary>
    public int gold, dia, drug;
    public float generator, player_HP, zombie_food, zombie_water, player_weight;
    public float chr_movestats, trash_stauts;
    /// <summary>
    /// use_cart indexes cart_arr for the weight limit in check_weight; IsShowDrinkBtn mirrors the
    /// showdrink key, where 1 shows drinkbtn.
    /// </summary>
    public int use_cart, safe_broke, IsShowDrinkBtn, chr_attackstop, attack_on;
    /// <summary>
    /// playerGPS chooses the one minimee_arr entry that check_minimee leaves visible.
    /// </summary>
    public int cameralimit_stats, time_stats, playerGPS, playerGPS_target;
    public int[] machine_level;
    public int[] each_achieve;
    /// <summary>
    /// fever_onoff is set by start_fever, cleared by end_fever, and adds the fever bonus in
    /// check_stats_info.
    /// </summary>
    public bool fever_onoff, time_onoff, isLangTranditional, isPurchasing;
    public long Interval;

    public GameObject drinkbtn;
    public GameObject actionbutton_icon;
    public GameObject[] itemget_object;
    public GameObject[] autoplayhint;
    public Text[] itemget_text;
    public Sprite[] num_image;
    public Sprite[] object_hpbar_frame;
    public Sprite[] action_icon;
    public AudioClip[] sound_menu;
    public AudioClip[] sound_effect;

    //screens
    public GameObject[] ui_arr;
    public GameObject[] ui_sub_arr;

    //effects
    public GameObject[] effect_arr;
    public GameObject effect_success_object, effect_complete_object, effect_level_object, effect_damage_object;
    public Text systemtext;
    public string[] systemtext_arr;

    //info texts
    public Text text_gold, text_dia, text_drug;
    public Text text_weight;
    public Text text_player_HP, text_generator;
    public Text text_atk, text_def, text_speed;
    public GameObject[] minimee_arr;

    /// <summary>
    /// Seconds from start_fever until end_fever clears the fever.
    /// </summary>
    public float fever_time;
    // dia of the one, six and sixty dollar gifts
    public int[] gift_dia;
    /// <summary>
    /// Diamonds given by RedeemCodeCallBack.
    /// </summary>
    public int redeem_dia;
    public GameObject loading_panel;

    void Start()
    {
        StartCoroutine(start_world());
    }

    // Waits one frame so every other Start has run first
    IEnumerator start_world()
    {
        yield return null;

        // Must come first: the checks below save what they show, so running one before load_data
        // would write inspector values over the save.
        load_data();
        h.script._tuto.Load_tuto_completed();
        h.script._quest.check_all_quest();
        h.script._player_stats.check_player_stats();
        h.script._player_stats.check_player_level();
        check_inven();
        check_weight();
        check_pocket();
        check_moneyData();
        singletone.Instance.Check_time_GM();
        time_onoff = true;
        h.script._tuto.check_tutorial();
    }

    void load_data()
    {
        // The lambda supplies the current values as the default. On a first run with gold 100, dia
        // 5 and drug 0 from the inspector, the default is "100,5,0", which parses back to the same
        // numbers.
        string[] temp = load_list("Money_data", 3, i => new object[] { gold, dia, drug }[i]);
        gold = int.Parse(temp[0]);
        dia = int.Parse(temp[1]);
        drug = int.Parse(temp[2]);

        player_stats ps = h.script._player_stats;
        temp = load_list("Player_data", 3, i => new object[] { ps.player_level, ps.player_exp, ps.level_point }[i]);
        ps.player_level = int.Parse(temp[0]);
        // Parsed with the invariant culture to match list_string, so a saved "1.5" reads as 1.5
        // whatever the device's decimal separator.
        ps.player_exp = float.Parse(temp[1], CultureInfo.InvariantCulture);
        ps.level_point = int.Parse(temp[2]);
        temp = load_list("Player_skilllevel", ps.player_arr.Length, i => ps.player_arr[i].player_skilllevel);
        string[] temp2 = load_list("Player_skillexp", ps.player_arr.Length, i => ps.player_arr[i].player_skillexp);
        // Each saved list must hold at least as many entries as the array it fills, since temp[i]
        // is read for every slot.
        for (int i = 0; i < ps.player_arr.Length; i++)
        {
            ps.player_arr[i].player_skilllevel = int.Parse(temp[i]);
            ps.player_arr[i].player_skillexp = float.Parse(temp2[i], CultureInfo.InvariantCulture);
        }

        quest_stats q = h.script._quest;
        temp = load_list("Quest_stats", q.quest_arr.Length, i => q.quest_arr[i].stats);
        temp2 = load_list("Quest_achievement_ing", q.quest_arr.Length, i => q.quest_arr[i].achievement_ing);
        for (int i = 0; i < q.quest_arr.Length; i++)
        {
            q.quest_arr[i].stats = int.Parse(temp[i]);
            q.quest_arr[i].achievement_ing = int.Parse(temp2[i]);
        }
        temp = load_list("Quest_sub_now", q.quest_sub_arr.Length, i => q.quest_sub_arr[i].now);
        temp2 = load_list("Quest_sub_level", q.quest_sub_arr.Length, i => q.quest_sub_arr[i].level);
        for (int i = 0; i < q.quest_sub_arr.Length; i++)
        {
            q.quest_sub_arr[i].now = int.Parse(temp[i]);
            q.quest_sub_arr[i].level = int.Parse(temp2[i]);
        }

        inven_stats inv = h.script._inven_stats;
        temp = load_list("Inven_stats", inv.inven_arr.Length, i => inv.inven_arr[i].stats);
        temp2 = load_list("Inven_item", inv.inven_arr.Length, i => inv.inven_arr[i].item);
        string[] temp3 = load_list("Inven_item_num", inv.inven_arr.Length, i => inv.inven_arr[i].item_num);
        for (int i = 0; i < inv.inven_arr.Length; i++)
        {
            inv.inven_arr[i].stats = int.Parse(temp[i]);
            inv.inven_arr[i].item = int.Parse(temp2[i]);
            inv.inven_arr[i].item_num = int.Parse(temp3[i]);
        }
        temp = load_list("Pocket_stats", inv.pocket_arr.Length, i => inv.pocket_arr[i].stats);
        temp2 = load_list("Pocket_item", inv.pocket_arr.Length, i => inv.pocket_arr[i].item);
        for (int i = 0; i < inv.pocket_arr.Length; i++)
        {
            inv.pocket_arr[i].stats = int.Parse(temp[i]);
            inv.pocket_arr[i].item = int.Parse(temp2[i]);
        }

        // Stored as strings with "0" as the default, so a new install starts both at zero.
        singletone.Instance.first_time = int.Parse(SecurityPlayerPrefs.GetString("first_time", "0"));
        singletone.Instance.ending_complete = int.Parse(SecurityPlayerPrefs.GetString("Ending_complete", "0"));

        // saved by object_script and ZombieLocationManager
        IsShowDrinkBtn = PlayerPrefs.GetInt("showdrink", 0);
        // Only shows the button; a 0 leaves drinkbtn as the scene set it.
        if (IsShowDrinkBtn.Equals(1))
        {
            drinkbtn.SetActive(true);
        }
        string language = PlayerPrefs.GetString("language", string.Empty);
        // Either spelling of the traditional Chinese name sets the flag; any other value,
        // including no saved key, clears it.
        isLangTranditional = language == "ChineseTraditional" || language == "Chinese (Traditional)";
    }

    // n values as one comma list in index order, as quest_stats.Save_questdata_sub writes them
    string list_string(int n, System.Func<int, object> value)
    {
        string[] temp = new string[n];
        for (int i = 0; i < n; i++)
        {
            // The invariant culture writes a float like 2.5 as "2.5"; a comma decimal separator
            // would split it into two entries when load_list splits on commas. Gold 1200, dia 30
            // and drug 0 give "1200,30,0".
            temp[i] = System.Convert.ToString(value(i), CultureInfo.InvariantCulture);
        }
        return string.Join(",", temp);
    }

    void save_list(string key, int n, System.Func<int, object> value)
    {
        // Writes without flushing; each caller runs SecurityPlayerPrefs.Save once after all its
        // lists.
        SecurityPlayerPrefs.SetString(key, list_string(n, value));
    }

    // a missing key gives the current (inspector) values
    string[] load_list(string key, int n, System.Func<int, object> value)
    {
        // Splitting the default gives one entry per value, since invariant number text contains no
        // commas.
        return SecurityPlayerPrefs.GetString(key, list_string(n, value)).Split(',');
    }

    //////////////////////screens
    public void ui_enter(int a)
    {
        ui_arr[a].SetActive(true);
    }

    public void ui_exit(int a)
    {
        ui_arr[a].SetActive(false);
    }

    public void ui_clear()
    {
        for (int i = 0; i < ui_arr.Length; i++)
        {
            ui_arr[i].SetActive(false);
        }
        for (int i = 0; i < ui_sub_arr.Length; i++)
        {
            ui_sub_arr[i].SetActive(false);
        }
    }

    // the prompt beside an NPC
    public void ui_sub_enter(int a)
    {
        ui_sub_arr[a].SetActive(true);
    }

    public void ui_enter_with_sound(int a)
    {
        // Needs an AudioSource on this object; PlayOneShot lets the sound overlap one already
        // playing.
        GetComponent<AudioSource>().PlayOneShot(sound_menu[(int)menu_sounds.enter], 1f);
        ui_enter(a);
    }

    public void ui_enter_with_talk(int a)
    {
        // Plays the same enter sound and opens the screen exactly as ui_enter_with_sound does.
        GetComponent<AudioSource>().PlayOneShot(sound_menu[(int)menu_sounds.enter], 1f);
        ui_enter(a);
    }

    //////////////////////effects
    void replay(GameObject a)
    {
        // Switching off before on restarts an effect that is still showing, because OnEnable runs
        // again; SetActive(true) on an already active object would change nothing.
        a.SetActive(false);
        a.SetActive(true);
    }

    public void effect(int a)
    {
        replay(effect_arr[a]);
    }

    public void effect_success()
    {
        replay(effect_success_object);
    }

    public void effect_complete()
    {
        replay(effect_complete_object);
    }

    public void effect_level()
    {
        replay(effect_level_object);
    }

    public void effect_damage()
    {
        replay(effect_damage_object);
    }

    public void effect_refresh()
    {
        // Hides every effect at once, the system text included, without restarting any of them.
        for (int i = 0; i < effect_arr.Length; i++)
        {
            effect_arr[i].SetActive(false);
        }
        effect_success_object.SetActive(false);
        effect_complete_object.SetActive(false);
        effect_level_object.SetActive(false);
        effect_damage_object.SetActive(false);
        systemtext.gameObject.SetActive(false);
    }

    public void effect_systemtext(int a)
    {
        // The text is set before the replay so the restarted message shows the new string.
        systemtext.text = systemtext_arr[a];
        replay(systemtext.gameObject);
    }

    public void sound_play(int a)
    {
        GetComponent<AudioSource>().PlayOneShot(sound_effect[a], 1f);
    }

    //////////////////////checks
    public void check_moneyData()
    {
        // Redraws and then saves, so any caller that changes gold, dia or drug persists the change
        // by calling this.
        text_gold.text = Currency.currency(gold);
        text_dia.text = Currency.currency(dia);
        text_drug.text = Currency.currency(drug);

        save_list("Money_data", 3, i => new object[] { gold, dia, drug }[i]);
        SecurityPlayerPrefs.Save();
    }

    public void check_inven()
    {
        inven_stats.inven[] inven_arr = h.script._inven_stats.inven_arr;
        for (int i = 0; i < inven_arr.Length; i++)
        {
            // used up: the slot is empty again
            if (inven_arr[i].stats.Equals(1) && inven_arr[i].item_num <= 0)
            {
                // A slot counts as filled only while stats is 1. A filled slot with 0 or fewer
                // items is reset to stats 0 and count 0, which hides it and blanks its number.
                inven_arr[i].stats = 0;
                inven_arr[i].item_num = 0;
            }
            inven_arr[i].inven_object.SetActive(inven_arr[i].stats.Equals(1));
            inven_arr[i].inven_num_text.text = inven_arr[i].stats.Equals(1) ? inven_arr[i].item_num.ToString() : string.Empty;
        }

        // Same keys and order that load_data reads back.
        save_list("Inven_stats", inven_arr.Length, i => inven_arr[i].stats);
        save_list("Inven_item", inven_arr.Length, i => inven_arr[i].item);
        save_list("Inven_item_num", inven_arr.Length, i => inven_arr[i].item_num);
        SecurityPlayerPrefs.Save();
    }

    public void check_weight()
    {
        player_weight = 0;
        inven_stats.inven[] inven_arr = h.script._inven_stats.inven_arr;
        for (int i = 0; i < inven_arr.Length; i++)
        {
            if (inven_arr[i].stats.Equals(1))
            {
                // Weight is count times the item's weight in source_arr. For example, 3 items of
                // 2.5 plus 1 of 4 give 11.5; with a cart limit of 10 the text reads "11.5/10" and
                // speed_down becomes 0.5.
                player_weight += inven_arr[i].item_num * h.script._all_stats.source_arr[inven_arr[i].item].weight;
            }
        }
        float limit = h.script._all_stats.cart_arr[use_cart].weight;
        text_weight.text = string.Format("{0}/{1}", player_weight.ToString("0.#"), limit.ToString("0.#"));

        // half speed at or over the cart's limit
        h.script._player_stats.speed_down = player_weight < limit ? 1f : 0.5f;
    }

    public void check_pocket()
    {
        inven_stats.pocket[] pocket_arr = h.script._inven_stats.pocket_arr;
        for (int i = 0; i < pocket_arr.Length; i++)
        {
            pocket_arr[i].pocket_object.SetActive(pocket_arr[i].stats.Equals(1));
            if (pocket_arr[i].stats.Equals(1))
            {
                // Pocket slots take their sprite from item_arr, while check_weight takes weights
                // from source_arr.
                pocket_arr[i].pocket_object.GetComponent<Image>().sprite = h.script._all_stats.item_arr[pocket_arr[i].item].sprite;
            }
        }

        save_list("Pocket_stats", pocket_arr.Length, i => pocket_arr[i].stats);
        save_list("Pocket_item", pocket_arr.Length, i => pocket_arr[i].item);
        SecurityPlayerPrefs.Save();

        // pocket item 29 turns auto attack on at once
        h.script._player.SetPlayerAutoAttack();
    }

    public void check_PlayerhelthData()
    {
        text_player_HP.text = player_HP.ToString();
        text_generator.text = generator.ToString();
    }

    // attack as a normal hit deals it, speed as player.move uses it
    public void check_stats_info()
    {
        player_stats ps = h.script._player_stats;
        // Skill slot 1 raises attack and slot 2 raises speed. For example, base 10, skill level 3
        // at 2 per level and an item bonus of 5 give 21. Fever at level 7 adds 47 for 68, and
        // atk_plus_onoff adds 107 more for 175.
        float atk = ps.player_atk + ps.player_arr[1].player_skilllevel * ps.atklevelplus + ps.itemeffect_atk;
        float speed = ps.player_speed + ps.itemeffect_speed + ps.player_arr[2].player_skilllevel * ps.speedlevelplus;
        if (fever_onoff)
        {
            atk += 40 + ps.player_level;
            speed += 0.25f;
        }
        if (ps.atk_plus_onoff.Equals(1))
        {
            atk += 100 + ps.player_level;
        }
        text_atk.text = atk.ToString("0.##");
        text_def.text = ps.player_def.ToString("0.##");
        // speed_down comes from check_weight, so that check must run first for the shown speed to
        // reflect the current load.
        text_speed.text = (speed * ps.speed_down).ToString("0.##");
    }

    public void check_minimee()
    {
        for (int i = 0; i < minimee_arr.Length; i++)
        {
            // Only the entry at playerGPS stays active; a value outside the array hides them all.
            minimee_arr[i].SetActive(i.Equals(playerGPS));
        }
    }

    //////////////////////save
    public void Save_playerdata()
    {
        player_stats ps = h.script._player_stats;
        // Uses the same keys and order as load_data; all three lists are flushed once at the end.
        save_list("Player_data", 3, i => new object[] { ps.player_level, ps.player_exp, ps.level_point }[i]);
        save_list("Player_skilllevel", ps.player_arr.Length, i => ps.player_arr[i].player_skilllevel);
        save_list("Player_skillexp", ps.player_arr.Length, i => ps.player_arr[i].player_skillexp);
        SecurityPlayerPrefs.Save();
    }

    public void Save_questdata()
    {
        quest_stats.quest[] quest_arr = h.script._quest.quest_arr;
        save_list("Quest_stats", quest_arr.Length, i => quest_arr[i].stats);
        save_list("Quest_achievement_ing", quest_arr.Length, i => quest_arr[i].achievement_ing);
        SecurityPlayerPrefs.Save();
    }

    //////////////////////fever, time, events
    public void start_fever(bool a)
    {
        fever_onoff = true;
        // a new fever restarts the time
        CancelInvoke();
        // CancelInvoke above clears every pending Invoke on this component, not only end_fever;
        // the new end comes fever_time seconds from now.
        Invoke("end_fever", fever_time);
    }

    void end_fever()
    {
        fever_onoff = false;
    }

    // "mm:ss", or "h:mm:ss" from an hour up
    public string timestring_return(int a)
    {
        // For example, 3725 gives "1:02:05" and 125 gives "02:05"; the hour is not padded.
        if (a >= 3600)
        {
            return string.Format("{0}:{1:00}:{2:00}", a / 3600, a % 3600 / 60, a % 60);
        }
        return string.Format("{0:00}:{1:00}", a / 60, a % 60);
    }

    public void InitLocksAndTujian()
    {
        all_stats.zombie_group[] group_arr = h.script._all_stats.zombie_group_arr;
        for (int i = 0; i < group_arr.Length; i++)
        {
            for (int j = 0; j < group_arr[i].zombie_group_arr.Length; j++)
            {
                // Each entry's image is shown only when its open flag is 1.
                group_arr[i].zombie_group_arr[j].image.SetActive(group_arr[i].zombie_group_arr[j].open.Equals(1));
            }
        }
    }

    // after the dice animation: one cookie price at random goes to gold
    public void cookie_result_event()
    {
        int[] price_arr = h.script._all_stats.cookie_price_arr;
        // The int overload of Random.Range excludes its upper bound, so each price is equally
        // likely; check_moneyData then shows and saves the new gold.
        gold += price_arr[Random.Range(0, price_arr.Length)];
        effect((int)effects.gold_plus);
        check_moneyData();
    }

    //////////////////////purchase callbacks
    void add_dia(int a)
    {
        // All purchase and gift callbacks come through here, so the new balance is saved before
        // the effect plays.
        dia += a;
        check_moneyData();
        effect((int)effects.dia_plus);
    }

    public void BuyDia200CallBack()
    {
        add_dia(200);
    }

    public void BuyDia3000CallBack()
    {
        add_dia(3000);
    }

    public void GetOneDollarGiftCallBack()
    {
        add_dia(gift_dia[0]);
    }

    public void GetSixDollarGiftCallBack()
    {
        add_dia(gift_dia[1]);
    }

    public void GetSixtyDollarGiftCallBack()
    {
        add_dia(gift_dia[2]);
    }

    public void RedeemCodeCallBack()
    {
        add_dia(redeem_dia);
    }

    public void HideLoadingPanel()
    {
        loading_panel.SetActive(false);
    }

    //////////////////////time away
    void OnApplicationPause(bool pause)
    {
        // A pause with true comes when the app goes to the background, so the time is recorded
        // there as well as on quit.
        if (pause)
        {
            singletone.Instance.Check_lasttime_GM();
        }
    }

    void OnApplicationQuit()
    {
        singletone.Instance.Check_lasttime_GM();
    }
}
