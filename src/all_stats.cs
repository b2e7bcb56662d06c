/*
 * Inspector-filled data tables that other scripts index by number. battle_script reads
 * enermy_arr[enermy_num] to set up a fight. The pooled number effects read machine_arr[0] and
 * machine_arr[1]. Each nested class is serializable so its arrays can be edited per element in the
 * Inspector.
 */
using UnityEngine;
using Etc.Classes.Lang;
using UnityEngine.UI;

public class all_stats : MonoBehaviour
{
    [System.Serializable]
    public class object_stats
    {
        public string name;
        public int grade;
        public float exp;
        public float max_hp;
        /// <summary>
        /// Presumably pairs with drop_source; nothing shown reads either field.
        /// </summary>
        public int drop_num;
        public int[] drop_source;

    }
    [SerializeField]public object_stats[] object_arr;
    [System.Serializable]
    [SerializeField]public class source_stats
    {
        public int grade;
        public float weight;
        public Sprite sprite;
        public Sprite sprite_up;
        public int sell_price;

    }
    public source_stats[] source_arr;
    [System.Serializable]
    [SerializeField]
    public class item_stats
    {
        public string name;
        public float weight;
        public Sprite sprite;
        public int buy_price;
        public float effect;
    }
    public item_stats[] item_arr;
    [System.Serializable]
    [SerializeField]
    public class cart_stats
    {
        public string name;
        public int open_price;
        public int gold_price;
        public int get;
        public float weight;
        /// <summary>
        /// Kept as a GameObject reference, not a sprite like the other icon fields.
        /// </summary>
        public GameObject get_icon;
    }
    public cart_stats[] cart_arr;
    [System.Serializable]
    [SerializeField]
    public class enermy
    {
        /// <summary>
        /// battle_start deactivates every enemy's object, then activates only the chosen one.
        /// </summary>
        public GameObject enermy_object;
        public int level;
        /// <summary>
        /// Maximum hp. battle_start copies it into the current hp, and check_battle_stats shows
        /// current/max and uses it as the bar's divisor.
        /// </summary>
        public int hp;
        public float exp;
        public float atk;
        public Sprite enermy_face;
        /// <summary>
        /// Copied into battle_gage_decrement and taken off the punch gauge on every 0.033 s battle
        /// tick.
        /// </summary>
        public float gage_decrement;
    }
    public enermy[] enermy_arr;
    [System.Serializable]
    [SerializeField]
    public class vaccine
    {
        public int drug;
        public int gold;
    }
    public vaccine[] vaccine_arr;
    [System.Serializable]
    [SerializeField]
    public class machine_ui
    {
        public Text level;
        public Text current_effect;
        public Text next_effect;
        public GameObject item0;
        public Image gage_item0;
        public Text text_item0_now;
        public GameObject item1;
        public Image gage_item1;
        public Text text_item1_now;
    }
    public machine_ui[] machine_ui_arr;
    [System.Serializable]
    [SerializeField]
    public class machine_upgrade
    {
        public int item0;
        public int item0_max;
        public int item1;
        public int item1_max;
    }
    public machine_upgrade[] machine_upgrade_arr;
    [System.Serializable]
    [SerializeField]
    public class zombie_stats
    {
        public int open;
        public GameObject image;
        public GameObject zombie_object;
        public string name;
        public Text text_name;
        public Sprite sprite;
        public GameObject alarm;
    }
    [System.Serializable]
    [SerializeField]
    public class zombie_group
    {
        public zombie_stats[] zombie_group_arr;
    }
    public zombie_group[] zombie_group_arr;
    [System.Serializable]
    [SerializeField]
    public class machine_group
    {
        public string group_name;
        /// <summary>
        /// Per-level values indexed by world.machine_level. Group 0's value is shown with three
        /// digit sprites and group 1's with two.
        /// </summary>
        public int[] num;
        public int item0_now;
        public int item1_now;
    }
    /// <summary>
    /// Index 0 feeds destroy_gold_effect and index 1 feeds destroy_pill_effect.
    /// </summary>
    public machine_group[] machine_arr;
    public GameObject[] zombie_color_basic;
    public GameObject[] zombie_waiting_time;
    public GameObject zombie_speedup_btn;
    public int[] cookie_price_arr;
}
