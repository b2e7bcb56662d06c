/*
 * Runs the quest screen. It tracks one-off quests in quest_arr and repeatable leveled sub-quests
 * in quest_sub_arr, keeps their gauges, labels and icons in step with their counters, and pays
 * rewards through h.script._world. Progress comes in through quest_plus and quest_sub_plus. Each
 * check refreshes one entry, and check_all_quest rebuilds every entry plus the shared quest_alarm
 * badge. One-off quest state is stored through _world.Save_questdata, while sub-quest progress and
 * levels are written here by Save_questdata_sub.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class quest_stats : MonoBehaviour
{

    [SerializeField]
    public Sprite[] button_arr;
    [System.Serializable]
    public class quest
    {
        public int stats, achievement_ing, achievement;
        public Image gage;
        public Text text_ing;
        public GameObject button, icon_complete, icon_reward, icon_good;
    }
    /// <summary>
    /// Indexed by quest_val values, so element order must match that enum for btn_quest_reward to
    /// pay the right reward.
    /// </summary>
    public quest[] quest_arr;
    public GameObject quest_alarm;
    public Text[] text_setup;
    public GameObject[] tab_arr;
    [SerializeField]
    [System.Serializable]
    public class quest_sub
    {
        public int level, now, max;
        /// <summary>
        /// reward_type is a currency value; reward is the base amount and reward_per_level scales
        /// it for gold and drug.
        /// </summary>
        public int reward_type, reward, reward_per_level;
        public Image gage;
        public Text text_gage, text_level;
        public GameObject icon_alarm;
        public Text text_reward;
    }
    public quest_sub[] quest_sub_arr;

    //탭버튼
    public void tab_quest(int a)
    {
        h.script._world.sound_play(2);
        // Index 0 shows panels 0 and 2 and hides 1 and 3; any other value shows the opposite pair.
        if (a.Equals(0))
        {
            tab_arr[0].SetActive(true);
            tab_arr[1].SetActive(false);

            tab_arr[2].SetActive(true);
            tab_arr[3].SetActive(false);
        }
        else
        {
            tab_arr[0].SetActive(false);
            tab_arr[1].SetActive(true);

            tab_arr[2].SetActive(false);
            tab_arr[3].SetActive(true);
        }
    }

    //퀘스트 전체 체크
    public void check_all_quest()
    {
        for (int i = 0; i < quest_arr.Length; i++)
        {
            // stats at or below complete means the reward has not been claimed yet; anything above
            // is treated as rewarded.
            if (quest_arr[i].stats <= (int)quest_stats_num.complete) //보상받지 않았다면
            {
                check_quest(i);
            }
            else
            {
                check_quest_rewarded(i);
            }
        }
        for (int i = 0; i < quest_sub_arr.Length; i++)
        {
            check_quest_sub(i);
        }
        // Run last so the badge reflects the states just refreshed, including quests check_quest
        // has just marked complete.
        check_quest_alarm();
    }

    //퀘스트 수치증가
    public void quest_plus(int a, int b)
    {
        // Progress is only added while the quest is still open, so a quest that is complete or
        // rewarded ignores later increments, yet the save still happens.
        if (quest_arr[a].stats.Equals((int)quest_stats_num.none))
        {
            quest_arr[a].achievement_ing += b;
            check_quest(a);
        }
        h.script._world.Save_questdata();
    }

    private void check_quest(int a)
    {
        if (quest_arr[a].stats <= (int)quest_stats_num.complete)
        {
            // Set before the completion test, so a finished quest shows a full or overfull gauge,
            // such as 12/10 giving 1.2.
            quest_arr[a].gage.fillAmount = (float)quest_arr[a].achievement_ing / quest_arr[a].achievement;
            if (quest_arr[a].achievement_ing < quest_arr[a].achievement)
            {
                // Shows the formatted counts, for example 3/10, while the target has not been
                // reached.
                quest_arr[a].text_ing.text = string.Format("{0}/{1}", Currency.currency(quest_arr[a].achievement_ing), Currency.currency(quest_arr[a].achievement));
            }
            else  //다했다면
            {
                // Reaching the target is the only place where an open quest becomes complete; it
                // then waits for btn_quest_reward.
                quest_arr[a].stats = (int)quest_stats_num.complete;

                quest_arr[a].icon_complete.SetActive(true);
                quest_arr[a].text_ing.text = string.Empty;

                quest_alarm.SetActive(true);
            }
        }
    }

    //알림표시,숨기기
    private void check_quest_alarm()
    {
        // Cleared first, so the badge stays on only if a quest is complete but unclaimed or a
        // sub-quest is full.
        quest_alarm.SetActive(false);
        for (int i = 0; i < quest_arr.Length; i++)
        {
            if (quest_arr[i].stats.Equals((int)quest_stats_num.complete))
            {
                quest_alarm.SetActive(true);
                break;
            }
        }
        for (int i = 0; i < quest_sub_arr.Length; i++)
        {
            if (quest_sub_arr[i].now >= quest_sub_arr[i].max)
            {
                quest_alarm.SetActive(true);
                break;
            }
        }

    }

    //보상 여부 체크
    private void check_quest_rewarded(int a)
    {
        // Used both when loading and right after a reward is paid, so a claimed quest always ends
        // in the same look.
        quest_arr[a].button.GetComponent<Image>().sprite = button_arr[1];

        quest_arr[a].icon_complete.SetActive(true);
        quest_arr[a].text_ing.text = string.Empty;

        quest_arr[a].icon_reward.SetActive(false);
        quest_arr[a].icon_good.SetActive(true);
    }

    //보상
    public void btn_quest_reward(int a)
    {
        // Only a complete, unclaimed quest pays; rewarded and open quests fall through with
        // nothing done.
        if (quest_arr[a].stats.Equals((int)quest_stats_num.complete))
        {
            // Maps each quest to either a diamond amount for quest_dia_reward or an item id for
            // quest_item_reward; an index with no case pays nothing, but the refresh and save
            // below still run.
            switch (a)
            {
                case (int)quest_val.quest_tut:
                    quest_dia_reward(a, 30);
                    break;
                case (int)quest_val.quest_mission_1:
                    quest_dia_reward(a, 3);
                    break;
                case (int)quest_val.quest_mission_2:
                    quest_dia_reward(a, 6);
                    break;
                case (int)quest_val.quest_mission_3:
                    quest_dia_reward(a, 3);
                    break;
                case (int)quest_val.quest_mission_4:
                    quest_dia_reward(a, 6);
                    break;
                case (int)quest_val.quest_mission_5:
                    quest_dia_reward(a, 3);
                    break;
                case (int)quest_val.quest_all_easy:
                    quest_dia_reward(a, 5);
                    break;
                case (int)quest_val.quest_all_mid:
                    quest_dia_reward(a, 10);
                    break;
                case (int)quest_val.quest_all_hard:
                    quest_dia_reward(a, 15);
                    break;
                case (int)quest_val.quest_common_10:
                    quest_dia_reward(a, 20);
                    break;
                case (int)quest_val.quest_legend_20:
                    quest_dia_reward(a, 20);
                    break;

                case (int)quest_val.quest_kill_bug:
                    quest_dia_reward(a, 3);
                    break;
                case (int)quest_val.quest_kill_bug_b:
                    quest_dia_reward(a, 5);
                    break;
                case (int)quest_val.quest_kill_bug_a:
                    quest_dia_reward(a, 10);
                    break;
                case (int)quest_val.quest_kill_bug_s:
                    quest_dia_reward(a, 15);
                    break;
                case (int)quest_val.quest_kill_bug_ss:
                    quest_dia_reward(a, 20);
                    break;

                case (int)quest_val.quest_win_easy:
                    quest_dia_reward(a, 10);
                    break;
                case (int)quest_val.quest_win_normal:
                    quest_dia_reward(a, 15);
                    break;

                case (int)quest_val.quest_win_streak_3:
                    quest_dia_reward(a, 10);
                    break;
                case (int)quest_val.quest_win_streak_5:
                    quest_dia_reward(a, 10);
                    break;
                case (int)quest_val.quest_win_streak_10:
                    quest_dia_reward(a, 10);
                    break;
                case (int)quest_val.quest_buy_1:
                    quest_item_reward(a, 25);
                    break;
                case (int)quest_val.quest_buy_2:
                    quest_item_reward(a, 27);
                    break;
                case (int)quest_val.quest_buy_3:
                    quest_item_reward(a, 26);
                    break;
                case (int)quest_val.quest_paid:
                    quest_dia_reward(a, 3);
                    break;
                case (int)quest_val.quest_season_1_stage_31_e:
                    quest_dia_reward(a, 25);
                    break;
                case (int)quest_val.quest_incubated:
                    quest_item_reward(a, 23);
                    break;
                case (int)quest_val.quest_walk_forever:
                    quest_dia_reward(a, 30);
                    break;
                case (int)quest_val.quest_item:
                    quest_item_reward(a, 22);
                    break;
                case (int)quest_val.quest_incubated_forever:
                    quest_item_reward(a, 21);
                    break;
            }

            // Refreshes every entry and the badge, since the claimed quest may have been the only
            // reason the alarm was on.
            check_all_quest();
            h.script._world.Save_questdata();
        }

    }

    //다이아지급
    private void quest_dia_reward(int a, int b)
    {
        h.script._world.dia += b;
        h.script._world.check_moneyData();

        //보상 완료 표시
        quest_arr[a].stats = (int)quest_stats_num.rewarded;

        check_quest_rewarded(a);

        h.script._world.effect((int)effects.dia_plus);
        h.script._world.effect_complete();
    }

    //포켓지급
    private void quest_item_reward(int a, int b)
    {
        // Puts the item in the first pocket whose stats is 0 and marks that pocket as used.
        for (int p = 0; p < h.script._inven_stats.pocket_arr.Length; p++)
        {
            if (h.script._inven_stats.pocket_arr[p].stats.Equals(0))
            {
                h.script._inven_stats.pocket_arr[p].item = b;
                h.script._inven_stats.pocket_arr[p].stats = 1;
                h.script._world.check_pocket();

                //보상 완료 표시
                quest_arr[a].stats = (int)quest_stats_num.rewarded;

                check_quest_rewarded(a);

                h.script._world.effect((int)effects.item_plus);

                h.script._world.effect_complete();
                break;
            }
            else
            {
                // The full-inventory message shows only when the last pocket was checked and was
                // occupied; the quest then stays complete so it can be claimed later.
                if (p.Equals(h.script._inven_stats.pocket_arr.Length - 1))
                {
                    h.script._world.effect_systemtext((int)effect_systems.item_full);
                }
            }
        }
    }


    public void quest_sub_plus(int a)
    {
        // No upper check here; check_quest_sub clamps now back to max.
        quest_sub_arr[a].now += 1;
        check_quest_sub(a);
        Save_questdata_sub();
    }

    private void check_quest_sub(int a)
    {
        if (quest_sub_arr[a].now < quest_sub_arr[a].max)
        {
            quest_sub_arr[a].text_gage.text = string.Format("{0}/{1}", Currency.currency(quest_sub_arr[a].now), Currency.currency(quest_sub_arr[a].max));
            quest_sub_arr[a].gage.fillAmount = (float)quest_sub_arr[a].now / quest_sub_arr[a].max;
            quest_sub_arr[a].icon_alarm.SetActive(false);
        }
        else
        {
            // Clamped so that repeated increments after the target never push the count or the
            // gauge past full.
            quest_sub_arr[a].now = quest_sub_arr[a].max;
            quest_sub_arr[a].text_gage.text = string.Format("{0}/{0}", Currency.currency(quest_sub_arr[a].max));
            quest_sub_arr[a].gage.fillAmount = 1f;
            quest_sub_arr[a].icon_alarm.SetActive(true);
            check_quest_alarm();
        }
        // string.Format with no arguments just returns the level text; a level containing braces
        // cannot occur, because it is an int.
        quest_sub_arr[a].text_level.text = string.Format(quest_sub_arr[a].level.ToString());
        // Gold and drug example: reward 100, level 3 and reward_per_level 20 show 160. Other types
        // show reward plus a tenth of level, truncated, so level 25 adds 2.
        if(quest_sub_arr[a].reward_type.Equals((int)currency.gold) || quest_sub_arr[a].reward_type.Equals((int)currency.drug))
        {
            quest_sub_arr[a].text_reward.text = string.Format("{0}", Currency.currency(quest_sub_arr[a].reward + quest_sub_arr[a].level * quest_sub_arr[a].reward_per_level));
        }
        else
        {
            quest_sub_arr[a].text_reward.text = string.Format("{0}", Currency.currency(quest_sub_arr[a].reward + (int)(quest_sub_arr[a].level * 0.1f)));
        }
    }

    public void btn_quest_sub_reward(int a)
    {
        // Claimable only when full; the payout uses the same formulas check_quest_sub shows, so
        // the label matches what is paid.
        if (quest_sub_arr[a].now >= quest_sub_arr[a].max)
        {
            if (quest_sub_arr[a].reward_type.Equals((int)currency.gold))
            {
                h.script._world.gold += quest_sub_arr[a].reward + quest_sub_arr[a].level * quest_sub_arr[a].reward_per_level;
                h.script._world.effect((int)effects.gold_plus);
            }
            else if (quest_sub_arr[a].reward_type.Equals((int)currency.drug))
            {
                h.script._world.drug += quest_sub_arr[a].reward + quest_sub_arr[a].level * quest_sub_arr[a].reward_per_level;
                h.script._world.effect((int)effects.drug_plus);
            }
            else
            {
                // Any reward_type other than gold or drug pays diamonds, for example reward 2 at
                // level 19 pays 2 + 1 = 3.
                h.script._world.dia += quest_sub_arr[a].reward + (int)(quest_sub_arr[a].level * 0.1f);
                h.script._world.effect((int)effects.dia_plus);
            }
            h.script._world.check_moneyData();
            h.script._world.effect_complete();

            // The counter restarts from zero for the next round, and the level stops rising at 50,
            // so payouts stop growing there.
            quest_sub_arr[a].now = 0;
            if (quest_sub_arr[a].level < 50)
            {
                quest_sub_arr[a].level += 1;
            }
            check_quest_sub(a);
            // check_quest_sub turns the badge on only when the entry is full, so this call is what
            // can turn it off after a claim.
            check_quest_alarm();
            Save_questdata_sub();
        }
    }

    //서브 퀘스트 저장
    public void Save_questdata_sub()
    {
        // Writes now values as one comma-joined string, for example 3, 0 and 7 give "3,0,7"; an
        // empty array saves an empty string.
        string temp = string.Empty;
        for (int i = 0; i < quest_sub_arr.Length; i++)
        {
            if (i < quest_sub_arr.Length - 1)
            {
                temp += quest_sub_arr[i].now.ToString() + ",";
            }
            else
            {
                temp += quest_sub_arr[i].now.ToString();
            }
        }
        SecurityPlayerPrefs.SetString("Quest_sub_now", temp);

        // Levels are stored under a separate key in the same order, so both strings must be read
        // back by matching index.
        string temp2 = string.Empty;
        for (int i = 0; i < quest_sub_arr.Length; i++)
        {
            if (i < quest_sub_arr.Length - 1)
            {
                temp2 += quest_sub_arr[i].level.ToString() + ",";
            }
            else
            {
                temp2 += quest_sub_arr[i].level.ToString();
            }
        }
        SecurityPlayerPrefs.SetString("Quest_sub_level", temp2);
        SecurityPlayerPrefs.Save();
    }
}
