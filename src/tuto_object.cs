/*
 * Handles one breakable tutorial prop: hits from colliders tagged attack_col reduce its hp, and
 * breaking it spawns effects and coins, awards experience, drops loot into the inventory and
 * completes tutorial stage 0. Health is set to 30 on the first hit, when the health frame appears
 * and the Animator is switched on. OnEnable calls object_reset, so a reactivated prop starts
 * untouched again. Loot runs through item_get, which pairs drop_source entries as item id and
 * maximum count, item_get_test, which stacks or places the items, and item_get_sub, which picks
 * the pop-up sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class tuto_object : MonoBehaviour
{
    /// <summary>
    /// Index into h.script._all_stats.object_arr for this prop's grade, max_hp, exp and drops.
    /// </summary>
    public int object_num;

    public GameObject hp_bar;
    public GameObject hp_frame;
    public SpriteRenderer hp_grade_frame;
    public float hp;
    public int safe_num;
    Animator object_anim;
    /// <summary>
    /// 0 until the first hit, then 1; object_reset clears it.
    /// </summary>
    int first_attack;

    bool isFirstTuto = true;
    // Start is called before the first frame update
    void Start()
    {
        // OnEnable runs before Start on first activation, so object_anim is not yet set when
        // object_reset first runs; that method looks up the Animator directly.
        object_anim = gameObject.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        object_reset();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("attack_col"))
        {
            // First hit only: set hp to 30 whatever max_hp is, show the frame with the grade
            // sprite, and enable the Animator so the trigger below takes effect.
            if (first_attack.Equals(0))
            {
                hp = 30f;
                hp_frame.SetActive(true);
                gameObject.GetComponent<Animator>().enabled = true;
                hp_grade_frame.sprite = h.script._world.object_hpbar_frame[h.script._all_stats.object_arr[object_num].grade];
                first_attack = 1;
            }


            // 5 of the 30 values 0 to 29 are below 5, so one hit in six is critical and deals
            // triple damage.
            if (UnityEngine.Random.Range(0, 30) < 5)
            {
                h.script._player_stats.effectsound_play(7);
                // Damage is player_atk plus player_arr[1]'s skill level times atklevelplus plus
                // itemeffect_atk; e.g. 10 + 2 × 3 + 4 = 20, or 60 when critical.
                hp -= (h.script._player_stats.player_atk + h.script._player_stats.player_arr[1].player_skilllevel * h.script._player_stats.atklevelplus + h.script._player_stats.itemeffect_atk)*3;
            }
            else
            {
                 h.script._player_stats.effectsound_play(6);
                hp -= h.script._player_stats.player_atk + h.script._player_stats.player_arr[1].player_skilllevel * h.script._player_stats.atklevelplus + h.script._player_stats.itemeffect_atk;
            }
            object_anim.SetTrigger("attack_col");
            // Bar width is hp over the data max_hp; e.g. hp 10 of max 30 gives a scale of about
            // 0.33, and the y scale is kept.
            hp_bar.transform.localScale = new Vector2(hp / h.script._all_stats.object_arr[object_num].max_hp, hp_bar.transform.localScale.y);

            if (hp <= 0)
            {
                // Deactivating the prop means OnEnable will reset it if it is enabled again.
                gameObject.SetActive(false);
                h.script._player_stats.effectsound_play(8);
                h.script._objPool.Get("effect_broken");
                // The bound is rolled again on each loop test, so the coin count is not one fixed
                // draw from 8 to 15.
                for (int a = 0; a < UnityEngine.Random.Range(8, 16); a++)
                {
                    h.script._objPool.Get("field_coin_00");
                }
                h.script._player_stats.player_exp += h.script._all_stats.object_arr[object_num].exp;
                h.script._player_stats.check_player_level();
                // Loot is granted only while the carried weight is below the current cart's
                // capacity; otherwise system text 0 is shown and no items are added.
                if (h.script._world.player_weight < h.script._all_stats.cart_arr[h.script._world.use_cart].weight)
                {
                    h.script._world.effect((int)effects.item_plus);
                    // All pop-up slots are hidden first, then one is shown per drop, so slots from
                    // a previous break don't linger.
                    for (int a = 0; a < h.script._world.itemget_object.Length; a++)
                    {
                        h.script._world.itemget_object[a].SetActive(false);
                    }
                    // Each drop index runs through item_get, which handles indexes 0 to 4.
                    for (int a = 0; a < h.script._all_stats.object_arr[object_num].drop_num; a++)
                    {
                        item_get(a);                     
                        h.script._world.itemget_object[a].SetActive(true);
                    }
                }
                else
                {
                    h.script._world.effect_systemtext(0);
                }
                // Breaking the prop completes tutorial stage 0; check_tutorial then advances and
                // saves progress before the inventory and weight displays refresh.
                h.script._tuto.tutorial_arr[0].tuto_completed = 1;
                h.script._tuto.check_tutorial();
                h.script._world.check_inven();
                h.script._world.check_weight();
                h.script._quest.quest_plus(28, 1);


            }

        }
        else if (col.gameObject.CompareTag("Player"))
        {
            // Touching the player shows the health frame; OnTriggerExit2D hides it again only if
            // the prop was never hit.
            hp_frame.SetActive(true);
            hp_grade_frame.sprite = h.script._world.object_hpbar_frame[h.script._all_stats.object_arr[object_num].grade];
        }
    }

    private void OnTriggerExit2D(Collider2D col)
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
    /// Restores the untouched state: frame hidden, bar full, Animator off; hp itself is set on the
    /// next first hit.
    /// </summary>
    public void object_reset()
    {
        first_attack = 0;
        hp_frame.SetActive(false);
        hp_bar.transform.localScale = new Vector2(1, hp_bar.transform.localScale.y);
        gameObject.GetComponent<Animator>().enabled = false;
    }

    void item_get(int a)
    {
        // Drop index a uses drop_source[2a] as item id, drop_source[2a + 1] as maximum count, and
        // pop-up slot a; e.g. a = 2 reads entries 4 and 5.
        switch (a)
        {
            case 0:
                item_get_test(0, 1, 0);
                // The sprite is set after item_get_test and before item_get_sub, so item_get_sub
                // can replace it with sprite_up.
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
    void item_get_sub(int a, int b)
    {
        for (int x = 0; x < h.script._world.machine_level.Length; x++)
        {
            // If the dropped item is item0 or item1 of the upgrade entry at any machine's current
            // level, the pop-up shows sprite_up instead.
            if (h.script._all_stats.object_arr[object_num].drop_source[b].Equals(h.script._all_stats.machine_upgrade_arr[h.script._world.machine_level[x]].item0) || h.script._all_stats.object_arr[object_num].drop_source[b].Equals(h.script._all_stats.machine_upgrade_arr[h.script._world.machine_level[x]].item1))
            {
                h.script._world.itemget_object[a].GetComponent<Image>().sprite = h.script._all_stats.source_arr[h.script._all_stats.object_arr[object_num].drop_source[b]].sprite_up;
            }
        }


    }


    /// <summary>
    /// a indexes the item id, b the maximum count and c the pop-up text; the amount added is
    /// Random.Range(1, max + 1), e.g. max 3 gives 1, 2 or 3.
    /// </summary>
    void item_get_test(int a, int b, int c)
    {
        // Stacks onto the first used slot holding the same item; a new slot is sought only once
        // the last slot is reached without a match.
        for (int d = 0; d < h.script._inven_stats.inven_arr.Length; d++)
        {
            if (h.script._inven_stats.inven_arr[d].stats.Equals(1))
            {
                if (h.script._inven_stats.inven_arr[d].item.Equals(h.script._all_stats.object_arr[object_num].drop_source[a]))
                {
                    int itemget_num = UnityEngine.Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b] + 1);
                    h.script._inven_stats.inven_arr[d].item_num += itemget_num;
                    h.script._world.itemget_text[c].text = itemget_num + "";
                    break;
                }
                else
                {
                    // No match anywhere: put the amount into the first empty slot (stats 0), or
                    // show item_full when none is empty.
                    if (d.Equals(h.script._inven_stats.inven_arr.Length - 1))
                    {
                        for (int e = 0; e < h.script._inven_stats.inven_arr.Length; e++)
                        {
                            if (h.script._inven_stats.inven_arr[e].stats.Equals(0))
                            {
                                int itemget_num = UnityEngine.Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b] + 1);
                                if (itemget_num > 0)
                                {
                                    h.script._inven_stats.inven_arr[e].stats = 1;
                                    h.script._inven_stats.inven_arr[e].item = h.script._all_stats.object_arr[object_num].drop_source[a];
                                    h.script._inven_stats.inven_arr[e].item_num += itemget_num;
                                    h.script._world.itemget_text[c].text = itemget_num + "";
                                }
                                break;
                            }
                            else
                            {
                                if (e.Equals(h.script._inven_stats.inven_arr.Length - 1))
                                {
                                    h.script._world.effect_systemtext((int)effect_systems.item_full);
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                // Same placement as above, for when the last slot itself is empty.
                if (d.Equals(h.script._inven_stats.inven_arr.Length - 1))
                {
                    for (int e = 0; e < h.script._inven_stats.inven_arr.Length; e++)
                    {
                        if (h.script._inven_stats.inven_arr[e].stats.Equals(0))
                        {
                            int itemget_num = UnityEngine.Random.Range(1, h.script._all_stats.object_arr[object_num].drop_source[b] + 1);
                            if (itemget_num > 0)
                            {
                                h.script._inven_stats.inven_arr[e].stats = 1;
                                h.script._inven_stats.inven_arr[e].item = h.script._all_stats.object_arr[object_num].drop_source[a];
                                h.script._inven_stats.inven_arr[e].item_num += itemget_num;
                                h.script._world.itemget_text[c].text = itemget_num + "";
                            }
                            break;
                        }
                        else
                        {
                            if (e.Equals(h.script._inven_stats.inven_arr.Length - 1))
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
