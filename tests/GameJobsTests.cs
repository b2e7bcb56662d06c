/*
 * Runs one game feature per xUnit test through the GameTest helpers. StartGame and Restart build
 * or relaunch the scene, and HitAt, Walk and WalkTo move the player and strike. The host presses
 * buttons, runs frames, fires animation state exits and sends messages to named objects. The
 * asserts read world and game state, the saved prefs and the calls logged on AndroidJavaObject.
 * Restart can take an action that runs while the game is down, and StartGame or Restart can take a
 * preset that runs before Start. The share tests use the shared local server or their own on a
 * free port, and afterwards reset the share_control URLs from SHARE_SERVER_URL.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a game job, through the scene the host example builds.</summary>
public class GameJobsTests : GameTest
{
    [Fact]
    public void Start_and_resume_keep_the_progress_and_count_the_time_away()
    {
        StartGame();
        // Three hits on the dummy clear tutorial stage 0, so On_tutorial moves to 1; the restart
        // must keep that stage and the dummy hidden.
        HitAt(scene.dummy); HitAt(scene.dummy); HitAt(scene.dummy);
        Assert.Equal(1, singletone.Instance.On_tutorial);
        // Set after the hits so the relaunch has an exact figure: it must bring back 1234 and show
        // it with a thousands separator.
        world.gold = 1234;
        world.check_moneyData();
        // quit, then two minutes away
        Restart(() =>
        {
            // The quit must have saved a last play time of at least 1; moving it back 120 makes
            // the relaunch see two minutes away, so Interval must fall in 120 to 125, the spare
            // five covering the time the test itself takes.
            long last = long.Parse(SecurityPlayerPrefs.GetString("Last_playtime_GM", "0"));
            Assert.InRange(last, 1, long.MaxValue);
            SecurityPlayerPrefs.SetString("Last_playtime_GM", (last - 120).ToString());
            SecurityPlayerPrefs.Save();
        });

        Assert.Equal(1234, world.gold);
        Assert.Equal("1,234", world.text_gold.text);
        // The exp and the first inventory slot come from the play before the quit and must survive
        // the restart too.
        Assert.Equal(5, game._player_stats.player_exp);
        Assert.Equal(1, game._inven_stats.inven_arr[0].stats);
        Assert.Equal(1, singletone.Instance.On_tutorial);
        Assert.False(scene.dummy.gameObject.activeSelf);
        Assert.InRange(world.Interval, 120, 125);
        Assert.True(world.time_onoff);
    }

    [Fact]
    public void Walking_follows_the_joystick_and_slows_down_when_too_heavy()
    {
        StartGame();
        // The test takes the start as x = 0; unladen, 30 frames of right joystick must carry the
        // player past 1.5.
        Walk(1, 30);
        float light = PlayerX;
        Assert.True(light > 1.5f);

        // Twenty items in slot 0 make the load too heavy, so check_weight sets speed_down to 0.5
        // and the same 30 frames must cover half the first distance: light 2.4 gives 1.2 more,
        // ending at 3.6 (to two decimals).
        game._inven_stats.inven_arr[0].stats = 1;
        game._inven_stats.inven_arr[0].item_num = 20;
        world.check_weight();
        Assert.Equal(0.5f, game._player_stats.speed_down);
        Walk(1, 30);
        Assert.Equal(light / 2, PlayerX - light, 2);

        // Walking left must flip the player through a negative x scale.
        Walk(-1, 30);
        Assert.True(scene.playerObject.transform.localScale.x < 0);
    }

    [Fact]
    public void The_action_button_opens_an_npc_screen_teleports_on_a_spot_and_attacks_elsewhere()
    {
        StartGame();
        // Standing on spot 77 shows action icon 2; pressing it plays an interstitial ad and moves
        // the player onto spot_object[77].
        WalkTo(scene.spot77.transform.position.x);
        Assert.Equal("action_icon_2", world.actionbutton_icon.GetComponent<Image>().sprite.name);
        host.Press("btn_action");
        Assert.Contains(AndroidJavaObject.Calls, c => c.method == "showInterstialAd");
        Assert.Equal(game._player.spot_object[77].transform.position.x, PlayerX, 2);

        // A single hit on the crate must already count 1 toward quest 0.
        HitAt(scene.crate);
        Assert.Equal(1, game._quest.quest_arr[0].achievement_ing);

        WalkTo(scene.npc.transform.position.x);
        Assert.Equal("action_icon_1", world.actionbutton_icon.GetComponent<Image>().sprite.name);
        host.Press("btn_action");
        Assert.True(world.ui_arr[17].activeSelf);

        // From the open NPC screen, the spot's action takes the player to spot 1: a frame later
        // the screen is closed, playerGPS is 1 and minimap 1 shows, and one more frame clears
        // spot_stats to 0.
        WalkTo(scene.spot.transform.position.x);
        Assert.Equal("action_icon_2", world.actionbutton_icon.GetComponent<Image>().sprite.name);
        host.Press("btn_action");
        host.Frames(1);
        Assert.Equal(game._player.spot_object[1].transform.position.x, PlayerX, 2);
        Assert.False(world.ui_arr[17].activeSelf);
        Assert.Equal(1, world.playerGPS);
        Assert.True(world.minimee_arr[1].activeSelf);
        host.Frames(1);
        Assert.Equal(0, game._player.spot_stats);

        // With time_stats at 3, move_spot must leave the player where it is and show system text
        // 17 instead.
        world.time_stats = 3;
        game._player.move_spot(70);
        Assert.Equal(world.systemtext_arr[17], world.systemtext.text);
        Assert.NotEqual(game._player.spot_object[70].transform.position, scene.playerObject.transform.position);
    }

    [Fact]
    public void Auto_play_pocket_item_repeats_the_attack_until_the_player_moves()
    {
        StartGame();
        // Item 29 in the first pocket slot turns auto play on.
        game._inven_stats.pocket_arr[0].stats = 1;
        game._inven_stats.pocket_arr[0].item = 29;
        world.check_pocket();
        Assert.True(game._player.canAutoPlay);

        WalkTo(scene.crate.transform.position.x - 1.2f);
        // One press and release near the crate must keep attacking on its own: five attack
        // triggers in 30 frames, and the crate is broken.
        host.Press("btn_action");
        host.Release("btn_action");
        host.Frames(30);
        Assert.Equal(5, game._player.anim.triggers.Count);
        Assert.False(scene.crate.gameObject.activeSelf);

        // Ten frames of walking left end the auto attack; the player then stays in MOVE and no
        // trigger is added over 30 idle frames.
        host.Axis(-1);
        host.Frames(10);
        host.Axis(0);
        int hits = game._player.anim.triggers.Count;
        host.Frames(30);
        Assert.Equal(PLAYERSTATE.MOVE, game._player.playerState);
        Assert.Equal(hits, game._player.anim.triggers.Count);
    }

    [Fact]
    public void Breaking_an_object_pays_coins_exp_drops_and_kill_quests()
    {
        StartGame();
        // Up to four hits, stopping once the crate is gone, so the test does not depend on the
        // exact number of hits needed.
        for (int i = 0; i < 4 && scene.crate.gameObject.activeSelf; i++) HitAt(scene.crate);

        Assert.False(scene.crate.gameObject.activeSelf);
        // The break must spread 8 to 15 active coins from pool 4 and one drop object in pool 3
        // (inactive ones counted), pay 4 exp, add items 1 and 2, and count once for quests 7, 28
        // and sub quest 0.
        Assert.InRange(scene.game._objPool.pools[4].folder.GetComponentsInChildren<effect_field_coin_script>(false).Length, 8, 15);
        Assert.Single(scene.game._objPool.pools[3].folder.GetComponentsInChildren<destroy_object>(true));
        Assert.Equal(4, game._player_stats.player_exp);
        Assert.Equal(new[] { 1, 2 }, game._inven_stats.inven_arr.Where(s => s.stats == 1).Select(s => s.item));
        Assert.True(world.itemget_object[1].activeSelf);
        Assert.Equal(1, game._quest.quest_arr[7].achievement_ing);
        Assert.Equal(1, game._quest.quest_arr[28].achievement_ing);
        Assert.Equal(1, game._quest.quest_sub_arr[0].now);
    }

    [Fact]
    public void Killing_the_fire_mob_starts_fever_and_the_last_boss_ends_the_game()
    {
        StartGame();
        while (scene.fireMob.gameObject.activeSelf) HitAt(scene.fireMob);
        Assert.True(world.fever_onoff);
        Assert.Equal(1, game._quest.quest_arr[16].achievement_ing);
        // fever_time is counted at 30 frames a second, plus two frames so the fever is surely
        // over.
        host.Frames((int)(world.fever_time * 30) + 2);
        Assert.False(world.fever_onoff);

        while (scene.lastBoss.gameObject.activeSelf) HitAt(scene.lastBoss);
        // Killing the last boss opens ui_arr[20]; after a restart ending_complete must be 1, so
        // the ending was saved.
        Assert.True(world.ui_arr[20].activeSelf);
        Restart();
        Assert.Equal(1, singletone.Instance.ending_complete);
    }

    [Fact]
    public void The_tutorial_walks_its_stages_repairs_machines_and_pays_at_stages_three_and_six()
    {
        StartGame();
        Assert.True(scene.dummy.gameObject.activeSelf);
        // Before the dummy is beaten, repaired machine 2 is still hidden.
        Assert.False(game._tuto.machine_onoff_arr[2].repaired_machine[0].activeSelf);
        while (scene.dummy.gameObject.activeSelf) HitAt(scene.dummy);
        Assert.Equal(1, singletone.Instance.On_tutorial);
        Assert.False(game._tuto.tutorial_arr[0].hideObjects[0].activeSelf);
        Assert.True(game._tuto.tutorial_arr[1].showObjects[0].activeSelf);

        // Repairing machine 2 completes stage 1: On_tutorial goes to 2, and Tuto_completed holds
        // eight flags with the first two set.
        game._tuto.btn_repair_machine(2);
        Assert.Equal(2, singletone.Instance.On_tutorial);
        Assert.True(game._tuto.machine_onoff_arr[2].repaired_machine[0].activeSelf);
        Assert.Equal("1,1,0,0,0,0,0,0", SecurityPlayerPrefs.GetString("Tuto_completed", ""));

        // Marking stages 2 and 3 done lets one check_tutorial step to 4 and pay the stage reward:
        // gold exactly 15000 and 200 drug.
        game._tuto.tutorial_arr[2].tuto_completed = 1;
        game._tuto.tutorial_arr[3].tuto_completed = 1;
        game._tuto.check_tutorial();
        Assert.Equal(4, singletone.Instance.On_tutorial);
        Assert.Equal(15000, world.gold);
        Assert.Equal(200, world.drug);

        // The stage and the repair flag must both survive a restart.
        Restart();
        Assert.Equal(4, singletone.Instance.On_tutorial);
        Assert.Equal(1, game._tuto.repair_machine[2]);

        // With stages 4 to 6 done, two checks must reach 7 and add the next 1000 gold: 15000
        // becomes 16000.
        for (int i = 4; i < 7; i++) game._tuto.tutorial_arr[i].tuto_completed = 1;
        game._tuto.check_tutorial();
        game._tuto.check_tutorial();
        Assert.Equal(7, singletone.Instance.On_tutorial);
        Assert.Equal(15000 + 1000, world.gold);
    }

    [Fact]
    public void A_machine_hit_pays_by_level_and_its_pooled_effect_returns_after_097_seconds()
    {
        StartGame();
        // With repair 2 marked and checked, one hit on machine 0 at level 2 pays 20 gold and takes
        // one gold effect from pool 0 with three num entries.
        game._tuto.repair_machine[2] = 1;
        game._tuto.check_repair_machine();
        world.machine_level[0] = 2;
        HitAt(scene.machines[0]);
        Assert.Equal(20, world.gold);
        ObjectPool pool = game._objPool.pools[0];
        var effect = pool.folder.GetComponentsInChildren<destroy_gold_effect>(true).Single();
        Assert.Equal(3, effect.num.Length);

        // Machine 2 is switched on by hand; its hit pays 30 into generator instead of gold.
        scene.machines[2].gameObject.SetActive(true);
        HitAt(scene.machines[2]);
        Assert.Equal(30, world.generator);

        // One second passes the effect's 0.97 s life, so it must be back in the pool: inactive and
        // listed in unusedList.
        EngineLoop.Step(1f);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Contains(effect.gameObject, pool.unusedList);
    }

    [Fact]
    public void Field_coins_land_and_pay_two_gold_for_each_one_the_player_walks_into()
    {
        StartGame();
        while (scene.dummy.gameObject.activeSelf) HitAt(scene.dummy);
        var coins = game._objPool.pools[4].folder.GetComponentsInChildren<effect_field_coin_script>(false).Select(c => c.gameObject).ToArray();
        // A coin counts as touched when its collider has become a trigger, and each touched coin
        // must pay 2 gold: three touched mean 6 gold.
        Func<int> touched = () => coins.Count(c => c.GetComponent<CircleCollider2D>().isTrigger);
        host.Frames(30);
        // After 30 frames every untouched coin rests with its collider bottom at y = -0.5 (three
        // decimals).
        Assert.All(coins.Where(c => !c.GetComponent<CircleCollider2D>().isTrigger), c => Assert.Equal(-0.5f, c.GetComponent<CircleCollider2D>().bounds.min.y, 3));
        int before = touched();
        Assert.Equal(2 * before, world.gold);

        // walk right into the near half of the coins
        WalkTo(scene.dummy.transform.position.x - 0.7f);
        // Walking to 0.7 left of the dummy must touch more coins than before, but not all of them.
        Assert.InRange(touched(), before + 1, coins.Length - 1);
        Assert.Equal(2 * touched(), world.gold);
        int gold = world.gold;

        // After 120 more frames every coin is back in pool 4, and the coins never touched paid
        // nothing.
        host.Frames(120);
        Assert.All(coins, c => Assert.Contains(c, game._objPool.pools[4].unusedList));
        Assert.Equal(gold, world.gold);
    }

    [Fact]
    public void A_completed_quest_pays_once_and_sub_quests_level_up()
    {
        StartGame();
        // Three counts complete quest 0 and raise the quest alarm; the second reward press pays
        // nothing, so dia stays at the 30 of a single reward.
        game._quest.quest_plus(0, 3);
        Assert.Equal((int)quest_stats_num.complete, game._quest.quest_arr[0].stats);
        Assert.True(game._quest.quest_alarm.activeSelf);
        game._quest.btn_quest_reward(0);
        game._quest.btn_quest_reward(0);
        Assert.Equal(30, world.dia);
        Assert.Equal((int)quest_stats_num.rewarded, game._quest.quest_arr[0].stats);
        Assert.True(game._quest.quest_arr[0].icon_good.activeSelf);

        // Three counts fill sub quest 0; its reward pays 100 gold, lifts it to level 1 and resets
        // now to 0.
        for (int i = 0; i < 3; i++) game._quest.quest_sub_plus(0);
        game._quest.btn_quest_sub_reward(0);
        Assert.Equal(100, world.gold);
        Assert.Equal(1, game._quest.quest_sub_arr[0].level);
        Assert.Equal(0, game._quest.quest_sub_arr[0].now);

        // The rewarded state and the sub quest level must both come back after a restart.
        Restart();
        Assert.Equal((int)quest_stats_num.rewarded, game._quest.quest_arr[0].stats);
        Assert.Equal(1, game._quest.quest_sub_arr[0].level);
    }

    [Fact]
    public void Level_points_buy_skill_exp_and_exp_raises_the_player_level()
    {
        StartGame();
        // Three points on skill 1 raise its skill exp to 1.9 (three decimals) and use them all; a
        // press with none left shows system text 4.
        game._player_stats.level_point = 3;
        game._player_stats.btn_stats_up(1);
        Assert.Equal(0, game._player_stats.level_point);
        Assert.Equal(1.9f, game._player_stats.player_arr[1].player_skillexp, 3);
        game._player_stats.btn_stats_up(1);
        Assert.Equal(world.systemtext_arr[4], world.systemtext.text);

        // Exp 7 lifts the player to level 2 with 10 points, counts once for quest 19 and shows the
        // level-up icon.
        game._player_stats.player_exp = 7;
        game._player_stats.check_player_level();
        Assert.Equal(2, game._player_stats.player_level);
        Assert.Equal(10, game._player_stats.level_point);
        Assert.Equal(1, game._quest.quest_arr[19].achievement_ing);
        Assert.True(game._player_stats.icon_levelup.activeSelf);
    }

    [Fact]
    public void The_boss_battle_starts_on_its_state_exit_and_taps_win_it()
    {
        StartGame();
        // The battle_start state exit opens the battle screen (ui_arr[24]) with enemy 0 at 30 of
        // 30 HP; one tap must take 1.
        host.StateExit("battle_start");
        Assert.True(world.ui_arr[24].activeSelf);
        Assert.True(game._all_stats.enermy_arr[0].enermy_object.activeSelf);
        Assert.Equal("30/30", game._battle.battle_hp_text[1].text);

        game._battle.btn_battle_attack();
        Assert.Equal("29/30", game._battle.battle_hp_text[1].text);
        // Three frames after a tap the punch gauge must be nearly empty, under 0.05.
        host.Frames(3);
        Assert.True(game._battle.bttale_punch_gage.fillAmount < 0.05f);

        // Up to 40 taps, stopping once the battle ends; 29 HP remain, so 40 is enough if each tap
        // takes at least 1.
        for (int i = 0; i < 40 && game._battle.battle_onoff; i++)
        {
            game._battle.btn_battle_attack();
        }
        host.Frames(2);
        Assert.False(game._battle.battle_onoff);
        Assert.False(world.ui_arr[24].activeSelf);
        // The win pays either 1 dia or at least 50 gold, and both texts must show the amounts as
        // Currency.currency formats them.
        Assert.True(world.dia == 1 || world.gold >= 50);
        Assert.Equal((Currency.currency(world.gold), Currency.currency(world.dia)), (world.text_gold.text, world.text_dia.text));
    }

    [Fact]
    public void The_dice_pays_one_cookie_price()
    {
        StartGame();
        host.StateExit("dice_result");
        // The dice_result state exit pays exactly one value of cookie_price_arr as gold and shows
        // the gold_plus effect.
        Assert.Contains(world.gold, game._all_stats.cookie_price_arr);
        Assert.True(world.effect_arr[(int)effects.gold_plus].activeSelf);
    }

    [Fact]
    public void Purchases_ask_the_phone_and_pay_only_when_it_answers()
    {
        StartGame();
        // Buying only asks the phone through a logged BuyProduct call with the id; even 30 frames
        // later no dia arrives without an answer.
        host.Send("PurchasedManager", "BuyProduct", "monsterwife.gems100");
        Assert.Contains(AndroidJavaObject.Calls, c => c.method == "BuyProduct" && (string)c.args[0] == "monsterwife.gems100");
        host.Frames(30);
        Assert.Equal(0, world.dia);

        // Each completion must add the dia at the same position in paid, measured as a difference:
        // the first id adds 200, an unknown id 0.
        string[] ids = { "monsterwife.gems100", "monsterwife.gems3000", "monsterwife.gift1", "monsterwife.gift2", "monsterwife.gift3", "unknown" };
        int[] paid = { 200, 3000, 60, 400, 5000, 0 };
        for (int i = 0; i < ids.Length; i++)
        {
            int before = world.dia;
            host.Send("PurchasedManager", "PurchaseComplete", ids[i]);
            Assert.Equal(paid[i], world.dia - before);
        }
        // HidePurchaseLoading must close the loading panel.
        host.Send("PurchasedManager", "HidePurchaseLoading", "");
        Assert.False(world.loading_panel.activeSelf);
    }

    [Fact]
    public void A_redeem_code_is_refused_unless_the_server_knows_it()
    {
        StartGame();
        share_control c = scene.shareControl;
        // A code the server was never given must turn the hint red and pay no dia.
        c.redeemCode = "NOT-A-CODE";
        c.CheckRedeem();
        FramesUntil(() => c.redeemHintText.text != "");
        Assert.Equal(Color.red, c.redeemHintText.color);
        Assert.Equal(0, world.dia);

        // A fresh GUID cannot already be known; once registered with the shared server it must
        // turn the hint green and pay redeem_dia.
        string code = Guid.NewGuid().ToString("N");
        server.RegisterCode(code);
        c.redeemCode = code;
        c.CheckRedeem();
        FramesUntil(() => c.redeemHintText.color.Equals(Color.green));
        Assert.Equal(Color.green, c.redeemHintText.color);
        Assert.Equal(world.redeem_dia, world.dia);

        // RedeemCodeCallback with "1" must show system text 22.
        scene.purchases.RedeemCodeCallback("1");
        Assert.Equal(world.systemtext_arr[22], world.systemtext.text);

        // offline: the game goes on and the failure text shows
        string offline = "http://127.0.0.1:" + FreePort() + "/studio/app/";
        // FreePort gives a port with nothing listening on it, and the game is restarted after both
        // URLs point there.
        SetStatic(typeof(share_control), "TestServer", offline + "cross");
        SetStatic(typeof(share_control), "VerifyServer", offline + "verify");
        try
        {
            Restart();
            c = scene.shareControl;
            c.redeemCode = code;
            c.CheckRedeem();
            FramesUntil(() => c.redeemHintText.text != "");
            Assert.Equal(Color.red, c.redeemHintText.color);
        }
        finally
        {
            // Restored from SHARE_SERVER_URL even when an assert fails, so later tests reach the
            // shared server again.
            SetStatic(typeof(share_control), "TestServer", Environment.GetEnvironmentVariable("SHARE_SERVER_URL") + "/studio/app/cross");
            SetStatic(typeof(share_control), "VerifyServer", Environment.GetEnvironmentVariable("SHARE_SERVER_URL") + "/studio/app/verify");
        }
    }

    [Fact]
    public void The_server_switches_turn_the_share_and_redeem_buttons()
    {
        // key1 turns the share button; key2 the ios share button and the redeem button
        foreach (bool key1 in new[] { false, true })
        {
            // Each pass runs its own server on a free port with key2 the opposite of key1; the
            // using declaration disposes it, and so stops it, at the end of the pass.
            int port = FreePort();
            using var server = new ShareServer.StandIn(port, key1, !key1);
            server.Start();
            SetStatic(typeof(share_control), "TestServer", "http://127.0.0.1:" + port + "/studio/app/cross");
            try
            {
                share_control c = null;
                // each button starts the other way round, before Start asks the server
                Action preset = () =>
                {
                    c = scene.shareControl;
                    c._androidGameProgressButton.SetActive(!key1);
                    c._iosGameProgressButton.SetActive(key1);
                    c.redeemBtn.SetActive(key1);
                };
                // The first pass (key1 false) starts the game and the second restarts it, both
                // with the buttons preset.
                if (key1) Restart(null, preset); else StartGame(preset);
                // After ShareAnswered, 40 more frames pass before the three buttons are compared
                // with key1, key2 and key2.
                FramesUntil(ShareAnswered);
                host.Frames(40);
                Assert.Equal(new[] { key1, !key1, !key1 }, new[] { c._androidGameProgressButton.activeSelf, c._iosGameProgressButton.activeSelf, c.redeemBtn.activeSelf });
            }
            finally
            {
                SetStatic(typeof(share_control), "TestServer", Environment.GetEnvironmentVariable("SHARE_SERVER_URL") + "/studio/app/cross");
            }
        }
    }

    [Fact]
    public void The_share_screen_counts_achievements_and_shares_a_screenshot()
    {
        StartGame();
        while (scene.dummy.gameObject.activeSelf) HitAt(scene.dummy);
        // With the dummy cleared and each_achieve[1] at 7, opening UI 36 must fill the achievement
        // count and show 7 as vaccine progress 1.
        world.each_achieve[1] = 7;
        Assert.False(scene.shareScreen.gameObject.activeSelf);
        host.Send("world", "ui_enter", "36");
        Assert.Equal("解锁成就:1/30", scene.shareScreen.achievement_text.text);
        Assert.Equal("7", scene.shareScreen.vaccine_progress[1].text);

        // Share disables the button at once; a frame later screenshot.png starts with the PNG
        // signature and ShareApp got its path as third argument; 61 frames later the button works
        // again.
        scene.shareScreen.Share();
        Assert.False(scene.shareScreen.share_button.interactable);
        host.Frames(1);
        string file = Application.persistentDataPath + "/screenshot.png";
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
        Assert.Contains(AndroidJavaObject.Calls, c => c.method == "ShareApp" && (string)c.args[2] == file);
        host.Frames(61);
        Assert.True(scene.shareScreen.share_button.interactable);
    }

    [Fact]
    public void Ads_pay_in_test_mode_or_when_the_phone_reports_success()
    {
        StartGame();
        // Ad block 3 must be the VideoAdBlockId3 constant.
        Assert.Equal(AdsManager.VideoAdBlockId3, AdsManager.blockids[3]);
        int rewards = 0, cancels = 0;
        // In test mode the reward action must run at once, without asking the phone.
        game._AD.ads_manager.isTest = true;
        game._AD.ShowIncentivizeAds(() => rewards++, () => cancels++, 0);
        Assert.Equal(1, rewards);

        // Otherwise the phone is asked and the reward waits for its success callback; a failed
        // callback runs the cancel action instead, leaving rewards at 2 and cancels at 1.
        game._AD.ads_manager.isTest = false;
        game._AD.ShowIncentivizeAds(() => rewards++, () => cancels++, 1);
        Assert.Contains(AndroidJavaObject.Calls, c => c.method == "showIncentivizeAd");
        Assert.Equal(1, rewards);
        host.Send("AD", "ShowIncentivizeAdsSuccessCallback", "");
        Assert.Equal(2, rewards);
        game._AD.ShowIncentivizeAds(() => rewards++, () => cancels++, 1);
        host.Send("AD", "ShowIncentivizeAdsFailedCallback", "");
        Assert.Equal((2, 1), (rewards, cancels));

        game._AD.ShowInterstitialAds();
        Assert.Contains(AndroidJavaObject.Calls, c => c.method == "showInterstialAd");
    }

    [Fact]
    public void The_system_language_picks_simplified_or_traditional_and_a_toggle_switches_them()
    {
        // Set before StartGame so the first language choice sees a traditional Chinese system.
        Application.systemLanguage = SystemLanguage.ChineseTraditional;
        StartGame();
        Assert.Equal("Chinese (Traditional)", I2.Loc.LocalizationManager.CurrentLanguage);
        Assert.Equal("兌換", I2.Loc.ScriptLocalization.Get("Redeem"));
        Assert.Equal("fanlist_0", scene.languageImages.GetComponentInChildren<Image>().sprite.name);
        Assert.True(world.isLangTranditional);

        GameObject go = scene.language.gameObject;
        // Adding the toggle and running a frame must switch to Simplified and clear the language
        // image sprite; a click switches back, and an unknown term gives null.
        var toggle = go.AddComponent<LacationTest>();
        SceneBuilder.Set(toggle, "m_setImage", scene.languageImages);
        host.Frames(1);
        Assert.Equal("Chinese (Simplified)", I2.Loc.LocalizationManager.CurrentLanguage);
        Assert.Equal("兑换", I2.Loc.ScriptLocalization.Get("Redeem"));
        Assert.Null(scene.languageImages.GetComponentInChildren<Image>().sprite);
        toggle.ClickToChangeLanguage();
        Assert.Equal("Chinese (Traditional)", I2.Loc.LocalizationManager.CurrentLanguage);
        Assert.Null(I2.Loc.ScriptLocalization.Get("no such term"));
    }

    [Fact]
    public void The_rate_prompt_pops_on_the_fifth_event_until_rated()
    {
        StartGame();
        // Four events leave the prompt closed; the fifth opens it and resets the saved rateEvent
        // count to 0.
        for (int i = 0; i < 4; i++) scene.topUI.RateEventAdd(1);
        Assert.False(scene.topUI.rateUI.gameObject.activeSelf);
        scene.topUI.RateEventAdd(1);
        Assert.True(scene.topUI.rateUI.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("rateEvent"));

        // After feedback the thanks screen shows and five more events no longer open the prompt.
        scene.topUI.GetFeedback();
        Assert.True(scene.topUI.thankSupportUI.gameObject.activeSelf);
        for (int i = 0; i < 5; i++) scene.topUI.RateEventAdd(1);
        Assert.False(scene.topUI.rateUI.gameObject.activeSelf);
    }

    [Fact]
    public void The_logo_end_loads_the_cross_promotion_only_after_the_tutorial()
    {
        StartGame();
        // Console output goes to a StringWriter and is put back in the finally block, so later
        // tests write to the real console again.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            // While first_time is unset, the logo end must log nothing with the checked text; once
            // it is 1, the same message must log that line within 10 frames.
            host.Send("logo", "AnimationEnd", null);
            host.Frames(10);
            Assert.DoesNotContain("jordan", log.ToString());
            singletone.Instance.first_time = 1;
            host.Send("logo", "AnimationEnd", null);
            host.Frames(10);
            Assert.Contains("jordan:是否确认0", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
