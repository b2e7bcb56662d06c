// The game's own enums, in the orders the code relies on.

public enum PLAYERSTATE
{
    IDLE,
    MOVE,
    ATTACK
}

// quest_stats.check_all_quest compares stats <= complete, so the order matters
public enum quest_stats_num
{
    none,
    complete,
    rewarded
}

// quest index, in the order of the switch in quest_stats.btn_quest_reward
public enum quest_val
{
    quest_tut,
    quest_mission_1,
    quest_mission_2,
    quest_mission_3,
    quest_mission_4,
    quest_mission_5,
    quest_all_easy,
    quest_all_mid,
    quest_all_hard,
    quest_common_10,
    quest_legend_20,
    quest_kill_bug,
    quest_kill_bug_b,
    quest_kill_bug_a,
    quest_kill_bug_s,
    quest_kill_bug_ss,
    quest_win_easy,
    quest_win_normal,
    quest_win_streak_3,
    quest_win_streak_5,
    quest_win_streak_10,
    quest_buy_1,
    quest_buy_2,
    quest_buy_3,
    quest_paid,
    quest_season_1_stage_31_e,
    quest_incubated,
    quest_walk_forever,
    quest_item,
    quest_incubated_forever
}

// sub-quest reward type; anything else pays dia
public enum currency
{
    gold,
    drug,
    dia
}

// index into world_stats.effect_arr
public enum effects
{
    item_plus = 3,
    drug_plus = 4,
    gold_plus = 5,
    dia_plus = 6
}

// index into world_stats.systemtext_arr
public enum effect_systems
{
    item_full = 1
}

// index into world_stats.sound_menu
public enum menu_sounds
{
    enter,
    exit
}
