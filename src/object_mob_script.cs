/*
 * Gives a breakable field object health, takes damage from attack colliders and, when health runs
 * out, pays experience, coins, item drops and quest progress. Health is loaded from object_arr on
 * the first hit rather than at spawn, and OnEnable clears that hit state, so a reactivated object
 * starts fresh. Drops go through item_get, which picks a drop_source pair per result slot, then
 * item_get_test, which stacks or places the item in the inventory, and item_get_sub, which swaps
 * in an upgrade-material sprite. Object 44 starts fever instead of dropping items, and object 45
 * records the ending.
 */
using UnityEngine;
using UnityEngine.UI;

public class object_mob_script : MonoBehaviour
{
    public int object_num;
    public GameObject hp_bar;
    public GameObject hp_frame;
    public SpriteRenderer hp_grade_frame;
    public float hp;
    private Animator object_anim;
    /// <summary>
    /// 0 until the first attack hit, then 1; it gates loading hp and keeps the health frame shown
    /// after the player leaves.
    /// </summary>
    int first_attack = 0;
    // Start is called before the first frame update
    void Start()
    {
        object_anim = gameObject.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Runs on every activation, including after the object was deactivated on death, so hp is
        // reloaded at the next first hit.
        object_reset();
    }

    public void object_reset()
    {
        first_attack = 0;
        hp_frame.SetActive(false);
        // Restores the bar to full width while keeping its y scale.
        hp_bar.transform.localScale = new Vector2(1, hp_bar.transform.localScale.y);
    }

    private void OnTriggerEnter2D(Collider2D col)   // 트리거인 경우의 충돌감지
    {
        if (col.gameObject.CompareTag("attack_col"))
        {
            // On the first hit hp is replaced by max_hp from object_arr, so any value set on hp
            // beforehand is not the starting health.
            if (first_attack.Equals(0))
            {
                hp = h.script._all_stats.object_arr[object_num].max_hp;
                hp_frame.SetActive(true);
                hp_grade_frame.sprite = h.script._world.object_hpbar_frame[h.script._all_stats.object_arr[object_num].grade];
                first_attack = 1;
            }
            // Range(0, 30) gives 0 to 29, so 5 hits in 30 are critical and triple the base damage.
            // With player_atk 10, skill level 2, atklevelplus 5 and itemeffect_atk 0 the base is
            // 20: a normal hit removes 20 and a critical 60; at level 10 with fever on these
            // become 70 and 180.
            if (Random.Range(0, 30) < 5)
            {
                h.script._player_stats.effectsound_play(7); //아이템 파괴음
                hp -= (h.script._player_stats.player_atk + h.script._player_stats.player_arr[1].player_skilllevel * h.script._player_stats.atklevelplus + h.script._player_stats.itemeffect_atk) * 3;
                if (h.script._world.fever_onoff)
                {
                    hp -= (100 + h.script._player_stats.player_level * 2);
                }
                if (h.script._player_stats.atk_plus_onoff.Equals(1))    // 공격력 증가 버프
                {
                    hp -= (200 + h.script._player_stats.player_level * 2);
                }
            }
            else
            {
                h.script._player_stats.effectsound_play(6); //아이템 파괴음
                hp -= h.script._player_stats.player_atk + h.script._player_stats.player_arr[1].player_skilllevel * h.script._player_stats.atklevelplus + h.script._player_stats.itemeffect_atk;
                if (h.script._world.fever_onoff)
                {
                    hp -= (40 + h.script._player_stats.player_level);
                }
                if (h.script._player_stats.atk_plus_onoff.Equals(1))    // 공격력 증가 버프
                {
                    hp -= (100 + h.script._player_stats.player_level);
                }
            }
            h.script._quest.quest_plus(0, 1);
            // Objects 43, 45 and 46 have two hit animations: Range(0, 10) <= 6 picks attack_col
            // seven times in ten and attack_col1 otherwise.
            if(object_num.Equals(46) || object_num.Equals(45) || object_num.Equals(43))
            {
                if(Random.Range(0,10)<=6)
                {
                    object_anim.SetTrigger("attack_col");
                }
                else
                {
                    object_anim.SetTrigger("attack_col1");
                }
            }
            else
            {
                object_anim.SetTrigger("attack_col");
            }
            // Bar width is remaining health as a fraction of max_hp, e.g. 750 of 1000 gives 0.75.
            hp_bar.transform.localScale = new Vector2(hp / h.script._all_stats.object_arr[object_num].max_hp, hp_bar.transform.localScale.y);
            if (hp <= 0)
            {
                h.script._player_stats.effectsound_play(8);
                h.script._objPool.Get("effect_broken");
                // The bound is drawn again on each pass; since it is always 8 to 15, between 8 and
                // 15 coins spawn.
                for (int i = 0; i < Random.Range(8, 16); i++)
                {
                    h.script._objPool.Get("field_coin_00");
                }
                // Deactivating the object doesn't end this method; the rewards below still run in
                // this call.
                gameObject.SetActive(false);
                h.script._player_stats.player_exp += h.script._all_stats.object_arr[object_num].exp;
                h.script._player_stats.check_player_level();

                // Object 44 gives no item drops; it calls start_fever(false) and advances quest 16
                // instead.
                if (object_num.Equals(44))   // 불꽃엔 대포 
                {
                    h.script._world.start_fever(false);
                    h.script._quest.quest_plus(16, 1);  // 불꽃 몹 처치 퀘스트
                }
                else if(h.script._world.player_weight < h.script._all_stats.cart_arr[h.script._world.use_cart].weight)
                {
                    // Items drop only while the carried weight is below the current cart's limit;
                    // otherwise system text 0 is shown and nothing is added.
                    h.script._world.effect((int)effects.item_plus);
                    // Every result slot is hidden first, so only the first drop_num slots, filled
                    // below, remain visible.
                    for (int j = 0; j < h.script._world.itemget_object.Length; j++)
                    {
                        h.script._world.itemget_object[j].SetActive(false);
                    }
                    for (int j = 0; j < h.script._all_stats.object_arr[object_num].drop_num; j++)
                    {
                        item_get(j);
                        h.script._world.itemget_object[j].SetActive(true);
                    }
                }
                else
                {
                    h.script._world.effect_systemtext(0);
                }
                // Inventory and weight displays are refreshed on every kill, including kills that
                // dropped nothing.
                h.script._world.check_inven();
                h.script._world.check_weight();
                h.script._quest.quest_plus(28, 1);  // 몬스터 처치
                // Object 45 has already dropped items above; it then opens UI 20 and stores
                // ending_complete = 1 through SecurityPlayerPrefs, saving at once.
                if (object_num.Equals(45))   // 불꽃엔 사수 최종 처치 시
                {
                    h.script._world.effect_refresh();
                    h.script._world.ui_enter(20);
                    singletone.Instance.ending_complete = 1;
                    SecurityPlayerPrefs.SetString("Ending_complete", singletone.Instance.ending_complete.ToString());
                    SecurityPlayerPrefs.Save();
                }
            }
        }
        else if(col.gameObject.CompareTag("Player"))
        {
            // A player entering shows the frame before any hit; OnTriggerExit2D hides it again
            // only if the object was never struck.
            hp_frame.SetActive(true);
            hp_grade_frame.sprite = h.script._world.object_hpbar_frame[h.script._all_stats.object_arr[object_num].grade];
        }
    }
    private void OnTriggerExit2D(Collider2D col)    // 트리거인 경우의 충돌감지
    {
        if (col.gameObject.CompareTag("Player"))
        {
            if (first_attack.Equals(0))
            {
                hp_frame.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Maps result slot a to the a-th pair in drop_source: item id at index 2a, quantity bound at
    /// 2a + 1, count text slot a. Only slots 0 to 4 are handled; slot 2, for instance, uses
    /// drop_source[4] and [5].
    /// </summary>
    void item_get(int a)
    {
        switch (a)
        {
            case 0:
                item_get_test(0, 1, 0);
                // The plain sprite is set before item_get_sub so that call can overwrite it with
                // sprite_up for upgrade materials.
                h.script._world.itemget_object[0].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[0]].sprite;
                item_get_sub(0, 0);
                break;
            case 1:
                item_get_test(2, 3, 1);
                h.script._world.itemget_object[1].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[2]].sprite;
                item_get_sub(1, 2);
                break;
            case 2:
                item_get_test(4, 5, 2);
                h.script._world.itemget_object[2].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[4]].sprite;
                item_get_sub(2, 4);
                break;
            case 3:
                item_get_test(6, 7, 3);
                h.script._world.itemget_object[3].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[6]].sprite;
                item_get_sub(3, 6);
                break;
            case 4:
                item_get_test(8, 9, 4);
                h.script._world.itemget_object[4].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[8]].sprite;
                item_get_sub(4, 8);
                break;
        }

    }
    /// <summary>
    /// For each machine, looks up machine_upgrade_arr at that machine's current level; if the
    /// dropped item equals that level's item0 or item1, the result slot shows sprite_up. Each
    /// machine level is used directly as an index into machine_upgrade_arr.
    /// </summary>
    void item_get_sub(int a, int b)
    {
        //업글 재료 체크 하는 부분
        for (int i = 0; i < h.script._world.machine_level.Length; i++)
        {
            if (
                h.script._all_stats.object_arr[object_num].drop_source[b].Equals(h.script._all_stats.machine_upgrade_arr[h.script._world.machine_level[i]].item0)
                || h.script._all_stats.object_arr[object_num].drop_source[b].Equals(h.script._all_stats.machine_upgrade_arr[h.script._world.machine_level[i]].item1)
            )
            {
                h.script._world.itemget_object[a].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[b]].sprite_up;
            }
        }
    }
    /// <summary>
    /// Adds the drop_source[a] item: a slot already holding it is topped up and the loop stops.
    /// Otherwise, when the scan reaches the last index, the first slot with stats 0 is claimed. If
    /// no slot is empty, the item_full system text is shown and text slot c keeps its previous
    /// value.
    /// </summary>
    void item_get_test(int a, int b, int c)
    {
        for (int i = 0; i < h.script._inven_stats.inven_arr.Length; i++)
        {
            if (h.script._inven_stats.inven_arr[i].stats.Equals(1)) //아이템 보유중
            {
                if (h.script._inven_stats.inven_arr[i].item.Equals(h.script._all_stats.object_arr[object_num].drop_source[a]))
                {
                    // Unity's integer Range excludes the maximum, so the amount is 1 to
                    // drop_source[b] - 1; a bound of 3 gives 1 or 2.
                    int itemget_num = Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b]);
                    h.script._inven_stats.inven_arr[i].item_num += itemget_num;
                    h.script._world.itemget_text[c].text = itemget_num.ToString();
                    break;
                }
                else
                {
                    // The empty-slot search runs only at the last index, so a matching stack
                    // anywhere in the array wins over an earlier empty slot.
                    if (i.Equals(h.script._inven_stats.inven_arr.Length - 1))
                    {
                        for (int j = 0; j < h.script._inven_stats.inven_arr.Length; j++)
                        {
                            if (h.script._inven_stats.inven_arr[j].stats.Equals(0))
                            {
                                int itemget_num = Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b]);
                                if (itemget_num > 0)
                                {
                                    h.script._inven_stats.inven_arr[j].stats = 1;
                                    h.script._inven_stats.inven_arr[j].item = h.script._all_stats.object_arr[object_num].drop_source[a];
                                    h.script._inven_stats.inven_arr[j].item_num += itemget_num;
                                    h.script._world.itemget_text[c].text = itemget_num.ToString();
                                }
                                break;
                            }
                            else
                            {
                                // Reaching the last index without a break means every slot is
                                // occupied.
                                if (j.Equals(h.script._inven_stats.inven_arr.Length - 1))   // 빈칸 못찾을 시 구분 문구
                                {
                                    h.script._world.effect_systemtext((int)effect_systems.item_full);
                                }
                            }
                        }
                    }
                }
            }
            else    // 아이템 미보유시
            {
                // Same empty-slot search, reached when the last slot is itself empty and no
                // matching stack was found.
                if (i.Equals(h.script._inven_stats.inven_arr.Length - 1))
                {
                    for (int j = 0; j < h.script._inven_stats.inven_arr.Length; j++)
                    {
                        if (h.script._inven_stats.inven_arr[j].stats.Equals(0))
                        {
                            int itemget_num = Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b]);
                            if (itemget_num > 0)
                            {
                                h.script._inven_stats.inven_arr[j].stats = 1;
                                h.script._inven_stats.inven_arr[j].item = h.script._all_stats.object_arr[object_num].drop_source[a];
                                h.script._inven_stats.inven_arr[j].item_num += itemget_num;
                                h.script._world.itemget_text[c].text = itemget_num.ToString();
                            }
                            break;
                        }
                        else
                        {
                            if (j.Equals(h.script._inven_stats.inven_arr.Length - 1))   // 빈칸 못찾을 시 구분 문구
                            {
                                h.script._world.effect_systemtext((int)effect_systems.item_full);
                            }
                        }
                    }
                }
            }
        }
    }
}
