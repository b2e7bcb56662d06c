/*
 * Checks the game's rules on a running game that StartGame builds, through the shared game, world
 * and scene objects. Each test sets only the stats, slots or prefs it needs. It then drives the
 * game with hits, button handlers and host frames, and asserts on the numbers, texts and active
 * flags that result. Restart reloads from saved prefs, so tests that write prefs before StartGame
 * or Restart check what loading makes of them. The expected values come from the arithmetic traced
 * in the comments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the game jobs rest on.</summary>
public class GameRulesTests : GameTest
{
    /// <summary>
    /// Collects the distinct damage of fifteen hits with skill level 1, player level 2, fever on
    /// and the attack buff on. Only two values may appear: one for a normal hit and one for a
    /// critical.
    /// </summary>
    [Fact]
    public void A_hit_deals_base_damage_or_a_triple_critical_with_fever_and_buff_bonuses()
    {
        StartGame();
        // A max_hp this high keeps the crate alive across all sixteen hits, so every difference is
        // one full hit's damage.
        game._all_stats.object_arr[1].max_hp = 100000;
        var ps = game._player_stats;
        ps.player_level = 2;
        ps.player_arr[1].player_skilllevel = 1;
        ps.atk_plus_onoff = 1;
        world.fever_onoff = true;
        var seen = new HashSet<float>();
        // The first hit's damage is not recorded; only the fifteen after it are measured against
        // the hp read just before each.
        HitAt(scene.crate);
        for (int i = 0; i < 15; i++)
        {
            float before = scene.crate.hp;
            HitAt(scene.crate);
            // The set keeps each value once, so the assertion needs both the normal and the
            // critical value to turn up in fifteen hits, and nothing else.
            seen.Add(before - scene.crate.hp);
        }
        // normal: 10 + 1*2, + 40 + 2 (fever), + 100 + 2 (buff); critical: 12*3, + 100 + 4, + 200 + 4
        Assert.Equal(new[] { 156f, 344f }, seen.OrderBy(x => x));
    }

    [Fact]
    public void Drops_stack_on_the_same_item_and_stop_when_full_or_too_heavy()
    {
        StartGame();
        var inv = game._inven_stats.inven_arr;
        // With max_hp 1 every hit breaks the crate and drops; reactivating it lets the same crate
        // be hit again.
        game._all_stats.object_arr[1].max_hp = 1;
        HitAt(scene.crate);
        int stacked = inv[0].item_num;
        scene.crate.gameObject.SetActive(true);
        HitAt(scene.crate);
        // Two slots in use after two breaks, with slot 0's count higher than after the first,
        // shows the second drop stacked onto existing slots.
        Assert.Equal(2, inv.Count(s => s.stats == 1));
        Assert.True(inv[0].item_num > stacked);

        // every slot held by another item: "full", nothing added
        foreach (var s in inv) { s.stats = 1; s.item = 3; s.item_num = 1; }
        // Raising the cart limit to 1000 keeps the weight rule out of the way, so only the
        // full-inventory branch can refuse the drop.
        game._all_stats.cart_arr[0].weight = 1000;
        scene.crate.gameObject.SetActive(true);
        HitAt(scene.crate);
        Assert.Equal(world.systemtext_arr[1], world.systemtext.text);
        Assert.All(inv, s => Assert.Equal(3, s.item));

        // at the cart's limit: no drops at all
        game._all_stats.cart_arr[0].weight = 6;
        foreach (var s in inv) s.item_num = 1;
        // Recomputes the carried weight from the edited slots before the hit reads it; at limit 6
        // the drop is refused with system text 0.
        world.check_weight();
        scene.crate.gameObject.SetActive(true);
        HitAt(scene.crate);
        Assert.Equal(world.systemtext_arr[0], world.systemtext.text);
        Assert.All(inv, s => Assert.Equal(1, s.item_num));
    }

    [Fact]
    public void Used_up_slots_empty_and_weight_sums_the_held_sources()
    {
        StartGame();
        var inv = game._inven_stats.inven_arr;
        // Slot 0 has a count of 0, so check_inven should empty it, hide its object and leave it
        // out of the weight.
        inv[0].stats = 1; inv[0].item = 1; inv[0].item_num = 0;
        inv[1].stats = 1; inv[1].item = 2; inv[1].item_num = 4;
        game._all_stats.source_arr[2].weight = 2.5f;
        world.check_inven();
        world.check_weight();
        Assert.Equal(0, inv[0].stats);
        Assert.False(inv[0].inven_object.activeSelf);
        Assert.Equal("4", inv[1].inven_num_text.text);
        // Slot 1 holds 4 of source 2 at weight 2.5: 4 × 2.5 = 10 against a capacity of 20 shows as
        // "10/20", and speed_down stays 1 at that load.
        Assert.Equal(10f, world.player_weight);
        Assert.Equal("10/20", world.text_weight.text);
        Assert.Equal(1f, game._player_stats.speed_down);
    }

    [Fact]
    public void The_special_object_pays_dia_or_gold_instead_of_drops()
    {
        // Breaking the safe opens ui 29, sets safe_broke and pays dia or gold, never inventory
        // drops. It also advances quest 23 by one.
        StartGame();
        while (scene.safe.gameObject.activeSelf) HitAt(scene.safe);
        Assert.True(world.ui_arr[29].activeSelf);
        Assert.Equal(1, world.safe_broke);
        // The || accepts either payout, since the test does not control which one is chosen.
        Assert.True(world.dia == 2 || world.gold >= 50);
        Assert.All(game._inven_stats.inven_arr, s => Assert.Equal(0, s.stats));
        Assert.Equal(1, game._quest.quest_arr[23].achievement_ing);
    }

    [Fact]
    public void A_hundred_damage_shows_the_drink_button_once_and_it_is_remembered()
    {
        StartGame();
        // player_atk 60 lets two hits on the safe reach the hundred-damage mark named in the test.
        game._player_stats.player_atk = 60;
        HitAt(scene.safe);
        HitAt(scene.safe);
        Assert.Equal(1, PlayerPrefs.GetInt("showdrink"));
        // The pref is written at once, but the button appears only after a delay; 90 frames (3 s
        // at 30 fps) are enough.
        Assert.False(world.drinkbtn.activeSelf);
        host.Frames(90);
        Assert.True(world.drinkbtn.activeSelf);

        Restart();
        // After Restart the saved pref alone sets IsShowDrinkBtn and shows the button without
        // waiting.
        Assert.Equal(1, world.IsShowDrinkBtn);
        Assert.True(world.drinkbtn.activeSelf);
    }

    [Fact]
    public void Bullets_cost_ten_less_defence_and_at_least_one()
    {
        StartGame();
        // A trigger collider tagged bullet hits the player on the next frame, and one hit leaves
        // 92 HP.
        var bullet = new GameObject("bullet") { tag = "bullet" };
        bullet.AddComponent<CircleCollider2D>().isTrigger = true;
        host.Frames(1);
        Assert.Equal(92, world.player_HP);
        Assert.Equal("92", world.text_player_HP.text);

        // With defence 12 the cost 10 − 12 falls below one and is raised to 1, so 92 becomes 91.
        game._player_stats.player_def = 12;
        // Deactivating and reactivating the bullet gives a fresh trigger entry for the second hit.
        bullet.SetActive(false);
        host.Frames(1);
        bullet.SetActive(true);
        host.Frames(1);
        Assert.Equal(91, world.player_HP);
    }

    [Fact]
    public void Quests_count_only_while_open_and_pay_per_their_case()
    {
        StartGame();
        var q = game._quest;
        q.quest_plus(1, 5);
        q.quest_plus(1, 5);
        // Quest 1's target is 5, so the second quest_plus adds nothing once it is complete, and
        // its progress text is empty.
        Assert.Equal(5, q.quest_arr[1].achievement_ing);
        Assert.Equal("", q.quest_arr[1].text_ing.text);
        q.btn_quest_reward(1);
        Assert.Equal(3, world.dia);
        q.quest_plus(2, 2);
        // Quest 2 has a target of 5: a count of 2 shows "2/5" and fills the gauge to 2 / 5 = 0.4.
        Assert.Equal("2/5", q.quest_arr[2].text_ing.text);
        Assert.Equal(0.4f, q.quest_arr[2].gage.fillAmount, 3);

        // Quest 21 pays an item: its reward puts item 25 in the first pocket and shows that
        // pocket.
        q.quest_plus(21, 5);
        q.btn_quest_reward(21);
        Assert.Equal(25, game._inven_stats.pocket_arr[0].item);
        Assert.True(game._inven_stats.pocket_arr[0].pocket_object.activeSelf);
    }

    [Fact]
    public void An_item_reward_waits_while_every_pocket_is_full()
    {
        StartGame();
        foreach (var p in game._inven_stats.pocket_arr) { p.stats = 1; p.item = 1; }
        game._quest.quest_plus(22, 5);
        // With every pocket held the reward is refused with the item_full text, and the quest
        // stays complete so it can still be claimed.
        game._quest.btn_quest_reward(22);
        Assert.Equal(world.systemtext_arr[(int)effect_systems.item_full], world.systemtext.text);
        Assert.Equal((int)quest_stats_num.complete, game._quest.quest_arr[22].stats);

        // Freeing pocket 2 lets the same call place item 27 there and mark the quest rewarded.
        game._inven_stats.pocket_arr[2].stats = 0;
        game._quest.btn_quest_reward(22);
        Assert.Equal(27, game._inven_stats.pocket_arr[2].item);
        Assert.Equal((int)quest_stats_num.rewarded, game._quest.quest_arr[22].stats);
    }

    [Fact]
    public void Sub_quests_clamp_at_their_target_and_stop_levelling_at_fifty()
    {
        StartGame();
        var sub = game._quest.quest_sub_arr[1];
        // Sub quest 1's target is 3, so five increments clamp at 3, show "3/3" and turn on the
        // alarm icon.
        for (int i = 0; i < 5; i++) game._quest.quest_sub_plus(1);
        Assert.Equal(3, sub.now);
        Assert.Equal("3/3", sub.text_gage.text);
        Assert.True(sub.icon_alarm.activeSelf);

        sub.level = 49;
        // Claiming at level 49 pays 4 dia (1 → 5), reaches level 50 and resets progress. The next
        // claim at progress 0 pays nothing.
        game._quest.btn_quest_sub_reward(1);
        Assert.Equal(1 + 4, world.dia);
        Assert.Equal((50, 0), (sub.level, sub.now));
        game._quest.btn_quest_sub_reward(1);
        Assert.Equal(5, world.dia);
        for (int i = 0; i < 3; i++) game._quest.quest_sub_plus(1);
        // At level 50 a full claim still pays 6 dia (5 → 11) but the level stays 50. The saved
        // comma list holds sub 0 at 0 and sub 1 at 50.
        game._quest.btn_quest_sub_reward(1);
        Assert.Equal(5 + 1 + 5, world.dia);
        Assert.Equal(50, sub.level);
        Assert.Equal("0,50", SecurityPlayerPrefs.GetString("Quest_sub_level", ""));

        // a drug reward shows what it pays
        sub.reward_type = (int)currency.drug;
        for (int i = 0; i < 3; i++) game._quest.quest_sub_plus(1);
        // The reward text read before claiming must equal the drug balance after it, formatted by
        // Currency.currency.
        string shown = sub.text_reward.text;
        game._quest.btn_quest_sub_reward(1);
        Assert.Equal(Currency.currency(world.drug), shown);
    }

    [Fact]
    public void Stats_need_three_points_and_a_skill_stops_at_its_max_level()
    {
        StartGame();
        var ps = game._player_stats;
        ps.level_point = 18;
        // At three points per press, 18 points buy six increases of stat 2. The skill exp passes
        // 10 once, leaving level 1 with 11.4 − 10 = 1.4 carried over.
        for (int i = 0; i < 6; i++) ps.btn_stats_up(2);
        Assert.Equal(1, ps.player_arr[2].player_skilllevel);
        Assert.Equal(11.4f - 10f, ps.player_arr[2].player_skillexp, 3);
        Assert.Contains(">1<", ps.player_arr[2].text_skilllevel.text);

        ps.player_arr[0].player_skilllevel = ps.player_arr[0].max_skilllevel;
        ps.level_point = 3;
        // At max skill level the press spends no points, and check_player_stats turns on the max
        // marker.
        ps.btn_stats_up(0);
        Assert.Equal(3, ps.level_point);
        ps.check_player_stats();
        Assert.True(ps.player_arr[0].max.activeSelf);
    }

    [Fact]
    public void Saved_tutorial_stages_load_and_a_finished_tutorial_repairs_every_machine()
    {
        SecurityPlayerPrefs.SetString("Tuto_completed", "1,1,1,0,0,0,0,0");
        SecurityPlayerPrefs.SetString("Repair_machine", "0,1,1");
        SecurityPlayerPrefs.Save();
        StartGame();
        // Saved stages "1,1,1,0,…" load as On_tutorial 3, the first stage not completed. Stage 3
        // shows its sign and stage 2 its complete bar.
        Assert.Equal(3, singletone.Instance.On_tutorial);
        Assert.True(game._tuto.tutorial_arr[3].sign_object.activeSelf);
        Assert.True(game._tuto.tutorial_arr[2].complete_bar.activeSelf);
        Assert.Equal(new[] { 0, 1, 1 }, game._tuto.repair_machine);

        // Repairing machine 0 while at stage 3 leaves the tutorial stage unchanged.
        game._tuto.btn_repair_machine(0);
        Assert.Equal(3, singletone.Instance.On_tutorial);

        SecurityPlayerPrefs.SetString("first_time", "1");
        SecurityPlayerPrefs.Save();
        // After a restart with first_time saved as 1, every machine reads repaired.
        Restart();
        Assert.Equal(new[] { 1, 1, 1 }, game._tuto.repair_machine);

        for (int i = 0; i < 8; i++) game._tuto.tutorial_arr[i].tuto_completed = 1;
        // With all eight stages completed, check_tutorial sets On_tutorial to 8, opens ui 37 and
        // saves "8" under On_tutorial_v2.
        game._tuto.check_tutorial();
        Assert.Equal(8, singletone.Instance.On_tutorial);
        Assert.True(world.ui_arr[37].activeSelf);
        Assert.Equal("8", SecurityPlayerPrefs.GetString("On_tutorial_v2", ""));
    }

    [Fact]
    public void A_pool_gives_at_most_its_amount_and_reuses_freed_instances()
    {
        StartGame();
        var pools = game._objPool;
        // The effect_broken pool hands out three active instances and then null; an unknown pool
        // name also gives null.
        var made = Enumerable.Range(0, 3).Select(_ => pools.Get("effect_broken")).ToList();
        Assert.All(made, go => Assert.True(go.activeSelf));
        Assert.Null(pools.Get("effect_broken"));
        Assert.Null(pools.Get("no_such_pool"));

        // Freeing an instance deactivates it, and the next Get returns that same object.
        pools.Free(made[1]);
        Assert.False(made[1].activeSelf);
        Assert.Same(made[1], pools.Get("effect_broken"));
    }

    [Fact]
    public void Battle_damage_follows_the_gauge_bands_and_a_lost_battle_pays_nothing()
    {
        StartGame();
        game._all_stats.enermy_arr[1].hp = 1000;
        game._battle.enermy_num = 1;
        game._battle.battle_start();
        var hp = new List<int>();
        for (int i = 0; i < 20; i++)
        {
            game._battle.btn_battle_attack();
            // Reads the hp before the '/' in enemy 1's hp text after each tap.
            hp.Add(int.Parse(game._battle.battle_hp_text[1].text.Split('/')[0]));
        }
        // gauge up to 0.5 deals 1, up to 0.8 deals 3, above that 9; each tap adds 0.05
        int[] damage = hp.Zip(new[] { 1000 }.Concat(hp), (now, before) => before - now).ToArray();
        Assert.Equal(new[] { 1, 3, 9 }, damage.Distinct());
        // Equal to its own sorted copy, so the damage never drops as the gauge fills.
        Assert.Equal(damage.OrderBy(d => d), damage);
        Assert.InRange(damage.Count(d => d == 3), 5, 7);

        // battle_end(0) closes ui 24 and leaves gold and dia at 0.
        game._battle.battle_end(0);
        Assert.False(world.ui_arr[24].activeSelf);
        Assert.Equal((0, 0), (world.gold, world.dia));
    }

    [Fact]
    public void Time_away_is_capped_and_a_clock_set_back_counts_as_none()
    {
        StartGame();
        long now = (long)(DateTime.Now - new DateTime(2017, 1, 1)).TotalSeconds;
        // The last play time is saved as seconds since a fixed epoch; 500000 s away is capped at
        // an Interval of 100000.
        SecurityPlayerPrefs.SetString("Last_playtime_GM", (now - 500000).ToString());
        singletone.Instance.Check_time_GM();
        Assert.Equal(100000, world.Interval);
        // A saved time 5000 s in the future gives an Interval of 0.
        SecurityPlayerPrefs.SetString("Last_playtime_GM", (now + 5000).ToString());
        singletone.Instance.Check_time_GM();
        Assert.Equal(0, world.Interval);
    }

    [Fact]
    public void The_joystick_clamps_to_its_radius_and_centres_on_release()
    {
        StartGame();
        chr_joystick j = game._player.joystick;
        // A press 50 units right of the joystick gives 0.5, consistent with a radius of 100. A
        // drag 500 units left clamps at −1, and release returns 0.
        j.OnPointerDown(new PointerEventData { position = new Vector2(j.transform.position.x + 50, 0) });
        Assert.Equal(0.5f, j.Horizontal());
        j.OnDrag(new PointerEventData { position = new Vector2(j.transform.position.x - 500, 0) });
        Assert.Equal(-1f, j.Horizontal());
        j.OnPointerUp(new PointerEventData());
        Assert.Equal(0f, j.Horizontal());
    }

    [Fact]
    public void Screens_effects_and_texts_show_what_the_world_holds()
    {
        StartGame();
        world.ui_sub_enter(3);
        world.ui_enter_with_sound(5);
        Assert.Contains(AudioSource.Played, p => p.clip == world.sound_menu[(int)menu_sounds.enter]);
        // ui_clear closes every main and sub screen, including the two opened above.
        world.ui_clear();
        Assert.DoesNotContain(world.ui_arr.Concat(world.ui_sub_arr), o => o.activeSelf);

        world.effect(8);
        world.effect_level();
        // effect_refresh hides the effects that effect and effect_level turned on.
        world.effect_refresh();
        Assert.DoesNotContain(world.effect_arr.Append(world.effect_level_object), o => o.activeSelf);

        // 65 s formats as "01:05"; from an hour on, 3661 s adds the hours as "1:01:01".
        Assert.Equal("01:05", world.timestring_return(65));
        Assert.Equal("1:01:01", world.timestring_return(3661));
        world.gold = 1234567;
        world.check_moneyData();
        Assert.Equal("1,234,567", world.text_gold.text);
        game._player_stats.player_arr[1].player_skilllevel = 2;
        world.check_stats_info();
        // Skill level 2 shows atk 14: 10 + 2 × 2, the same base as the damage rule.
        Assert.Equal("14", world.text_atk.text);
        var zombies = game._all_stats.zombie_group_arr[0].zombie_group_arr;
        // Only the first zombie of group 0 shows its image at the start.
        Assert.True(zombies[0].image.activeSelf);
        Assert.False(zombies[1].image.activeSelf);
    }
}
