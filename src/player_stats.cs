/*
 * Holds the player's level, experience, per-skill levels and temporary item bonuses, and refreshes
 * the matching UI text and gauges. Spending 3 level points on a skill adds 1.9 skill exp, and
 * every 10 exp raises that skill one level, up to max_skilllevel. check_player_stats and
 * check_player_level redraw the UI and then save through h.script._world.Save_playerdata, so
 * callers change fields first and call one of these afterwards. The player class reads player_def,
 * player_speed, itemeffect_speed, speedlevelplus, speed_down and player_arr directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_stats : MonoBehaviour
{

    /// <summary>
    /// player.move reads entry 2 as the movement speed skill.
    /// </summary>
    [SerializeField]
    public player_stats_arr[] player_arr;

    public int level_point;
    public Text text_level_point;

    public int atk_plus_onoff;
    public GameObject atk_on_object;
    public Text text_atk_plustime;
    /// <summary>
    /// Remaining time of the attack bonus. check_atkplus shows it while it is at least 1 and
    /// switches atk_plus_onoff off otherwise.
    /// </summary>
    public int atk_plustime;


    public int player_level;
    public Text text_player_level;
    public GameObject icon_levelup;

    public float player_exp;
    public Image gage_player_exp;


    public float player_atk;
    public float player_def;
    public float player_speed;

    public float atklevelplus;
    public float hplevelplus;
    /////////////item_effect

    [HideInInspector]
    public float itemeffect_atk = 0;
    [HideInInspector]
    public float itemeffect_speed = 0;
    [HideInInspector]
    public bool itemeffect_exp;
    [HideInInspector]
    public bool itemeffect_fevertime;
    [HideInInspector]
    public bool itemeffect_helth;
    [HideInInspector]
    public bool itemeffect_masic;
    [HideInInspector]
    public bool itemeffect_bat;

    /// <summary>
    /// Added to movement speed once per level of skill entry 2.
    /// </summary>
    public float speedlevelplus;
    [HideInInspector]
    public float speed_down;

    AudioSource Audio_effect;
    public AudioClip[] sound_effect;

    public int randomint(int a, int b)
    {
        return Random.Range(a, b);
    }

    public float randomfloat(float a, float b)
    {
        return Random.Range(a, b);
    }

    public void effectsound_play(int a)
    {
        GetComponent<AudioSource>().PlayOneShot(sound_effect[a], 1f);
    }


    public void btn_stats_up(int a)
    {
        // Does nothing for a skill already at max. Otherwise each press costs 3 points, and with
        // fewer than 3 points system text 4 is shown instead.
        if (player_arr[a].player_skilllevel < player_arr[a].max_skilllevel)
        {
            if (level_point >= 3)
            {
                level_point -= 3;
                player_arr[a].player_skillexp += 1.9f;
                skilllevel_up(a);
                check_player_stats();
            }
            else {
                h.script._world.effect_systemtext(4);
            }

        }
    }



    void skilllevel_up(int b)
    {

        // Subtracts 10 at most once per call, which is enough because each call adds only 1.9. For
        // example, 8.0 + 1.9 = 9.9 stays at the same level, and the next press gives 11.8, which
        // becomes one level up with 1.8 left. Without a level up, sound 14 plays.
        if (player_arr[b].player_skillexp >= 10)
        {
            player_arr[b].player_skillexp -= 10;
            player_arr[b].player_skilllevel += 1;
            h.script._world.effect(8);
            h.script._world.check_stats_info();
        }
        else
        {
            h.script._world.sound_play(14);
        }
    }


    public void check_player_stats()
    {
        for (int a = 0; a < player_arr.Length; a++)
        {
            if (player_arr[a].player_skilllevel < player_arr[a].max_skilllevel)
            {
                player_arr[a].text_skilllevel.text = string.Format("<color=#4BCBFFFF>{0}</color>", player_arr[a].player_skilllevel);
                // 10 skill exp fills the gauge, so 4.5 exp shows 0.45.
                player_arr[a].gage_skillexp.fillAmount = player_arr[a].player_skillexp * 0.1f;
            }
            else
            {
                // Maxed skills get a different text color, a full gauge and the max marker.
                player_arr[a].text_skilllevel.text = string.Format("<color=#F3E6D5FF>{0}</color>", player_arr[a].player_skilllevel);
                player_arr[a].gage_skillexp.fillAmount = 1;
                player_arr[a].max.SetActive(true);
            }

        }

        text_level_point.text = level_point.ToString();
        check_icon_levelup();

        h.script._world.Save_playerdata();
    }

    public void check_player_level()
    {
        // The threshold is 3 + level × 3.6, so level 5 needs 21 exp. Only one level is gained per
        // call.
        if (player_exp >= (3 + player_level * 3.6f))
        {
            level_up();
        }
        // Computed after any level up, so it uses the new level and the reset exp of 0.
        gage_player_exp.fillAmount = player_exp / (3 + player_level * 3.6f);
        text_player_level.text = player_level.ToString();

        h.script._battle.battle_lv_text[0].text = player_level.ToString();
        check_icon_levelup();

        h.script._world.Save_playerdata();
    }

    void level_up()
    {
        h.script._world.effect_level();

        // Exp is reset to 0 rather than reduced, so any surplus above the threshold is lost. Each
        // level grants 10 points and reports progress to quest 19.
        player_exp = 0;
        player_level += 1;
        level_point += 10;
        h.script._quest.quest_plus(19, 1);
    }





    public void check_atkplus()
    {
        // Below 1 the bonus switches off and the stats display is refreshed.
        if (atk_plustime >= 1)
        {
            text_atk_plustime.text = string.Format("{0}", h.script._world.timestring_return(atk_plustime));
        }
        else
        {
            atk_plus_onoff = 0;
            h.script._world.check_stats_info();
        }

    }

    void check_icon_levelup()
    {
        // 3 is the cost of one skill upgrade in btn_stats_up, so the icon shows exactly when an
        // upgrade is affordable.
        if (level_point >= 3)
        {
            icon_levelup.SetActive(true);
        }
        else
        {
            icon_levelup.SetActive(false);
        }

    }

    [System.Serializable]
    public class player_stats_arr
    {
        public string name;
        public int player_skilllevel;
        public int max_skilllevel;
        public float player_skillexp;
        public Text text_skilllevel;
        public Image gage_skillexp;
        public GameObject max;
    }



}
