/*
 * Handles a breakable field object like object_mob_script, but it also caches maxhp, enables its
 * Animator only once struck, and ties kill rewards to quests. The first attack hit loads hp from
 * object_arr, and each hit subtracts damage. A kill grants experience, quest progress, and either
 * object 39's currency reward or item drops through item_get, item_get_test and item_get_sub.
 * OnEnable resets the hit state and turns the Animator off, so a reactivated object waits for its
 * next first hit. Drop amounts here can reach the drop_source bound itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class object_script : MonoBehaviour
{
    public int object_num;
    public GameObject hp_bar;
    public GameObject hp_frame;
    public SpriteRenderer hp_grade_frame;
    public float hp;
    public int safe_num;
    private Animator object_anim;
    /// <summary>
    /// 0 until the first attack hit, then 1; it gates loading hp and keeps the frame shown after
    /// the player leaves.
    /// </summary>
    int first_attack = 0;
    /// <summary>
    /// Below 50 it is passed to quest_sub_plus on a kill; 50 or more skips that call.
    /// </summary>
    public int object_num_forQuest;
    /// <summary>
    /// Health as loaded at the first hit, kept so the damage taken can be measured against it.
    /// </summary>
    private float maxhp;
    void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        object_anim = gameObject.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Runs on every activation, so hp is reloaded and the Animator stays off until the next
        // first hit.
        object_reset();
    }
    private void OnTriggerEnter2D(Collider2D col)   // 트리거인 경우의 충돌감지
    {
        if (col.gameObject.CompareTag("attack_col"))
        {
            if (first_attack.Equals(0))
            {
                // Object 39 opens UI 29 on its first hit and stores its safe_num in safe_broke.
                if(object_num.Equals(39))
                {
                    h.script._world.ui_enter(29);   // 타락천사 UI on
                    h.script._world.safe_broke = safe_num;
                }
                hp = h.script._all_stats.object_arr[object_num].max_hp;
                maxhp = hp;
                hp_frame.SetActive(true);
                // object_reset turns the Animator off, so the object animates only from its first
                // hit on.
                gameObject.GetComponent<Animator>().enabled = true;
                hp_grade_frame.sprite = h.script._world.object_hpbar_frame[h.script._all_stats.object_arr[object_num].grade];
                first_attack = 1;
            }
            // Range(0, 30) gives 0 to 29, so one hit in six is critical and triples base damage.
            // With player_atk 10, skill level 2, atklevelplus 5 and itemeffect_atk 0 the base is
            // 20: a normal hit removes 20 and a critical 60; at level 10 with the buff on these
            // become 130 and 280.
            if (Random.Range(0,30)<5)
            {
                h.script._player_stats.effectsound_play(7); //아이템 파괴음
                hp -= (h.script._player_stats.player_atk + h.script._player_stats.player_arr[1].player_skilllevel * h.script._player_stats.atklevelplus + h.script._player_stats.itemeffect_atk) * 3;
                if (h.script._world.fever_onoff)
                {
                    hp -= (100 + h.script._player_stats.player_level*2);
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
            object_anim.SetTrigger("attack_col");

            // Bar width is remaining health over max_hp, e.g. 300 of 1200 gives 0.25.
            hp_bar.transform.localScale = new Vector2(hp / h.script._all_stats.object_arr[object_num].max_hp, hp_bar.transform.localScale.y);

            // Once total damage reaches 100 (maxhp 500 and hp 400 or less, say) and IsShowDrinkBtn
            // is 0, a tutorial step is added. The flag is then set to 1 and saved under showdrink,
            // so later hits skip this while the flag stays 1.
            if (maxhp - hp >= 100)
            {
                Debug.Log(string.Format("hp = {0}", hp));
                if (h.script._world.IsShowDrinkBtn == 0)
                {
                    h.script._tuto.AddTuto();
                    h.script._world.IsShowDrinkBtn = 1;
                    PlayerPrefs.SetInt("showdrink", h.script._world.IsShowDrinkBtn);
                }
            }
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
                // With itemeffect_exp the reward is multiplied by 1.2, so exp 50 becomes 60.
                if (h.script._player_stats.itemeffect_exp)
                {
                    h.script._player_stats.player_exp += h.script._all_stats.object_arr[object_num].exp * 1.2f;
                }
                else
                {
                    h.script._player_stats.player_exp += h.script._all_stats.object_arr[object_num].exp;
                }
                h.script._player_stats.check_player_level();
                // 퀘스틀 - 스크립트에서 받아와서 처리함.
                if(object_num_forQuest<50)
                {
                    h.script._quest.quest_sub_plus(object_num_forQuest);
                }
                // 코드 - 보상
                if (object_num.Equals(39))  // 타락한 천사
                {
                    // Object 39 never drops items; besides quest 23 it pays either diamonds or
                    // gold.
                    h.script._quest.quest_plus(23, 1);  // 타락한 천사를 처치해주세요
                    // Range(0, 100) <= 10 matches 0 to 10, so diamonds come 11 times in 100: 4
                    // with itemeffect_masic, otherwise 2.
                    if (Random.Range(0, 100) <= 10) // 다이아 최소 2개 ~ 4개 획득
                    {
                        if (h.script._player_stats.itemeffect_masic)
                        {
                            h.script._world.effect((int)effects.dia_plus);
                            h.script._world.dia += 4;
                            h.script._world.effect((int)effects.dia_plus);
                        }
                        else
                        {
                            h.script._world.effect((int)effects.dia_plus);
                            h.script._world.dia += 2;
                            h.script._world.effect((int)effects.dia_plus);
                        }
                    }
                    else
                    {
                        h.script._world.effect((int)effects.gold_plus);
                        // Integer Range excludes the maximum, so gold rises by 50 up to 999,999.
                        h.script._world.gold += Random.Range(50, 1000000);
                        h.script._world.effect((int)effects.gold_plus);
                    }
                    h.script._world.check_moneyData();
                }
                else
                {
                    // At most one of these quest counters advances per kill; object numbers not
                    // listed advance none here.
                    if (object_num.Equals(19) || object_num.Equals(28) || object_num.Equals(29))   // 유령의 숲 일반몹 // 날진 야시장 일반몹
                    {
                        h.script._quest.quest_plus(5, 1);  // 몬스터 30마리를 사냥해주세요
                    }
                    else if (object_num.Equals(7) || object_num.Equals(41))   // 서큐버스// 열등 몬스터
                    {
                        h.script._quest.quest_plus(6, 1);  // 몬스터 50마리를 사냥해주세요
                    }
                    else if (object_num.Equals(1) || object_num.Equals(2) || object_num.Equals(4) || object_num.Equals(40) || object_num.Equals(42))  // // 파란몹 변경됨  // // 공룡슬라임 + 스켈레톤 // 악마 // 상급 몬스터
                    {
                        h.script._quest.quest_plus(7, 1);  // 몬스터 80마리를 사냥해주세요
                    }
                    else if (object_num.Equals(33) || object_num.Equals(38))   // 어둠의 숲:숲의 마녀 
                    {
                        h.script._quest.quest_plus(8, 1);  // 숲의 마녀를 처치해주세요
                    }
                    else if (object_num.Equals(35) || object_num.Equals(36))    // 이벤트 보스
                    {
                        h.script._quest.quest_plus(9, 1);  // 몬스터 10 처치
                    }

                    // Items drop only while the carried weight is below the current cart's limit;
                    // otherwise system text 0 is shown and nothing is added.
                    if (h.script._world.player_weight < h.script._all_stats.cart_arr[h.script._world.use_cart].weight)
                    {
                        h.script._world.effect((int)effects.item_plus);  // 드랍 아이템 표시
                        // Every result slot is hidden first, so only the first drop_num slots,
                        // filled below, remain visible.
                        for (int j = 0; j < h.script._world.itemget_object.Length; j++)
                        {
                            // 드랍 아이템 표시
                            h.script._world.itemget_object[j].SetActive(false);
                        }
                        for (int j = 0; j < h.script._all_stats.object_arr[object_num].drop_num; j++)
                        {
                            // 아이템 획득 코드 표시
                            item_get(j);
                            h.script._world.itemget_object[j].SetActive(true);
                        }
                    }
                    else
                    {
                        h.script._world.effect_systemtext(0);
                    }
                }
                // These refreshes and quest 28 run on every kill, object 39 included.
                h.script._world.check_inven();
                h.script._world.check_weight();
                h.script._quest.quest_plus(28, 1);  // 몬스터 처치
                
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

    public void object_reset()
    {
        first_attack = 0;
        hp_frame.SetActive(false);
        hp_bar.transform.localScale = new Vector2(1, hp_bar.transform.localScale.y);
        // Paired with the enable at the first hit, this keeps an unstruck object unanimated.
        gameObject.GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// Maps result slot a to the a-th pair in drop_source: item id at index 2a, quantity bound at
    /// 2a + 1, count text slot a. Only slots 0 to 4 are handled; slot 3, for instance, uses
    /// drop_source[6] and [7].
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
    /// For each machine, compares the dropped item with item0 and item1 of machine_upgrade_arr at
    /// that machine's level; on a match the result slot shows sprite_up.
    /// </summary>
    void item_get_sub(int a, int b)
    {
        //업글 재료 체크 하는 부분
        for (int i = 0; i < h.script._world.machine_level.Length; i++)
        {
            // Machines at level 9 or higher are skipped, so their level is never used to index
            // machine_upgrade_arr here.
            if(h.script._world.machine_level[i] < 9)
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
    }
    /// <summary>
    /// Adds the drop_source[a] item: a slot already holding it is topped up and the loop stops.
    /// Otherwise, when the scan reaches the last index, the first slot with stats 0 is claimed. If
    /// none is empty, the item_full system text is shown and text slot c keeps its previous value.
    /// </summary>
    void item_get_test(int a, int b, int c)
    {
        for (int i = 0; i < h.script._inven_stats.inven_arr.Length; i++)
        {
            if (h.script._inven_stats.inven_arr[i].stats.Equals(1)) //아이템 보유중
            {
                if (h.script._inven_stats.inven_arr[i].item.Equals(h.script._all_stats.object_arr[object_num].drop_source[a]))
                {
                    // The +1 makes the bound inclusive, since integer Range excludes its maximum:
                    // a drop_source[b] of 3 yields 1, 2 or 3.
                    int itemget_num = Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b]+1);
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
                                int itemget_num = Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b]+1);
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
                            int itemget_num = Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b]+1);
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
