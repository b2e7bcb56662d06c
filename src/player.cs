/*
 * Controls the player character. Each frame, Update reads the joystick's horizontal axis, sets the
 * Rigidbody2D velocity, flips the sprite and feeds the movement state to the character, cart and
 * trash animators. Trigger enter and exit events record what the player is standing on in coll and
 * coll_num and swap the action button icon to match. attack() then reads those two fields to
 * decide whether the action button opens a UI, teleports or swings. Auto-attack keeps playerState
 * at ATTACK so that Update calls attack() every frame until moving or StopAutoAttack resets it.
 * Most of the shared state lives on h.script._world and h.script._player_stats.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class player : MonoBehaviour
{

    /// <summary>
    /// This is the index into spot_object that attack() passes to move_spot when the player stands
    /// on a spot. This class never assigns it.
    /// </summary>
    public int spot_stats;
    public GameObject[] spot_object;

    Rigidbody2D rb2d;
    Vector3 objectScale;
    public Animator anim;
    Animator anim_cart;
    Animator anim_trash;
    SpriteRenderer talk_com;

    public GameObject player_object_one;
    public GameObject player_object;

    public GameObject atk_object;
    public GameObject atk_spot;
    public GameObject trush_object;
    public GameObject[] cart_object;

    /// <summary>
    /// Screen id passed to ui_enter_with_talk or ui_enter_with_sound. attack() reads it only while
    /// coll is 1.
    /// </summary>
    int coll_num;
    /// <summary>
    /// What the player currently overlaps: 0 for nothing, 1 for an npc-tagged collider, 2 for a
    /// spot-tagged collider.
    /// </summary>
    int coll;

    public GameObject effect_broken;
    public GameObject effect_field_coin;
    public GameObject[] btn_move;
    public Sprite[] btn_move_downimg;

    public GameObject frame_talk;
    public GameObject sprite_talk;
    public Sprite[] talk;

    public chr_joystick joystick;
    public Vector3 movevector;

    public PLAYERSTATE playerState;//玩家状态

    /// <summary>
    /// SetPlayerAutoAttack sets this from the inventory. When true, a press of attack puts the
    /// player into the repeating ATTACK state.
    /// </summary>
    public bool canAutoPlay = false;//判断是否可以自动战斗

    /// <summary>
    /// Same effect as canAutoPlay, but toggled through SetCanTempAutoPlay instead of by the
    /// inventory.
    /// </summary>
    public bool cantempAutoPlay = false; //能够临时自动战斗

    private Touch tempTouchs;


    [SerializeField]
    private GameObject m_goAutoPlayHint;

    void Start()
    {
        anim = player_object.GetComponent<Animator>();
        anim_trash = trush_object.GetComponent<Animator>();
        rb2d = player_object_one.GetComponent<Rigidbody2D>();
        talk_com = sprite_talk.GetComponent<SpriteRenderer>();

        cart_set();

        // SetPlayerAutoAttack reads h.script._inven_stats.pocket_arr, so it runs 0.1 s after Start
        // rather than immediately.
        Invoke("SetPlayerAutoAttack", 0.1f);

    }

    public void cart_set()
    {
        // The animator is taken from the cart selected by use_cart. Call this again after use_cart
        // changes, or Update keeps driving the previous cart's animator.
        anim_cart = cart_object[h.script._world.use_cart].GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        Debug.Log("kestrel:tu" + singletone.Instance.On_tutorial);

        // Entering sets cameralimit_stats to 1, and OnTriggerExit2D sets it back to 0.
        if (col.gameObject.CompareTag("cameralimit"))
        {
            h.script._world.cameralimit_stats = 1;

        }

        if (col.gameObject.CompareTag("npc"))
        {
            coll = 1;
            h.script._world.actionbutton_icon.GetComponent<Image>().sprite = h.script._world.action_icon[1];
            // NPC dispatch is by exact GameObject name. A renamed object still sets coll to 1 but
            // keeps whatever coll_num was left from before.
            if (col.gameObject.name.Equals("01_buyer_h2"))
            {
                coll_num = 17;
            }
            else if (col.gameObject.name.Equals("02_sot_h2"))
            {
                coll_num = 5;
            }
            else if (col.gameObject.name.Equals("box_machine_zombie"))
            {
                // box_machine_zombie is usable only once On_tutorial is above 5. Before that, coll
                // and the icon are reset, so the action button attacks instead.
                if (singletone.Instance.On_tutorial > 5)
                {
                    coll_num = 15;
                }
                else {
                    coll = 0;
                    h.script._world.actionbutton_icon.GetComponent<Image>().sprite = h.script._world.action_icon[0];
                }

            }
            else if (col.gameObject.name.Equals("04_bank_h"))
            {
                coll_num = 6;
            }
            else if (col.gameObject.name.Equals("05_gamble_h"))
            {
                coll_num = 9;
            }
            else if (col.gameObject.name.Equals("06_pub_h"))
            {
                coll_num = 4;
            }
            else if (col.gameObject.name.Equals("10_store_h"))
            {
                coll_num = 7;
            }
            else if (col.gameObject.name.Equals("12_store2_h"))
            {
                coll_num = 22;
            }
            else if (col.gameObject.name.Equals("07_stall_h2"))
            {
                coll_num = 8;
            }
            else if (col.gameObject.name.Equals("09_masic_h2"))
            {
                coll_num = 10;
            }
            //////////////////////////////////tradquest01
            else if (col.gameObject.name.Equals("11_trade_quest"))
            {
                // Quest, shop and sleep colliders all share coll_num 12. Their sub-screen is
                // chosen on entry through ui_sub_enter, before the button is pressed.
                coll_num = 12;
                h.script._world.ui_sub_enter(1);
            }
            /////////////npc_20_quest
            else if (col.gameObject.name.Equals("npc_20_quest"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(2);
            }
            /////////////npc_21_quest
            else if (col.gameObject.name.Equals("npc_21_quest"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(3);
            }
            /////////////npc_26_quest
            else if (col.gameObject.name.Equals("npc_26_quest"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(4);
            }
            /////////////npc_29_quest
            else if (col.gameObject.name.Equals("npc_29_quest"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(5);
            }
            /////////////npc_59_quest 
            else if (col.gameObject.name.Equals("npc_59_quest"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(6);
            }
            /////////////icon 睡覺
            else if (col.gameObject.name.Equals("icon_in_sleep"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(0);
            }
            /////////////01_exchanger
            else if (col.gameObject.name.Equals("01_exchanger"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(7);
            }
            else if (col.gameObject.name.Equals("npc_33_buyfood"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(11);
            }
            else if (col.gameObject.name.Equals("npc_60_quest"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(12);
            }
            else if (col.gameObject.name.Equals("npc_34_buydrug"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(13);
            }
            else if (col.gameObject.name.Equals("npc_35_battle"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(14);
            }
            else if (col.gameObject.name.Equals("npc_36_buyfeiji"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(15);
            }
            /////////////30_06_飛機01
            else if (col.gameObject.name.Equals("npc_37_buyfeiji01"))
            {
                coll_num = 12;
                h.script._world.ui_sub_enter(16);
            }
            else if (col.gameObject.name.Equals("box_machine_gold"))
            {
                // Box machines use ids of 26 and above, which attack() routes to
                // ui_enter_with_sound.
                coll_num = 27;
            }
            else if (col.gameObject.name.Equals("box_machine_drug"))
            {
                coll_num = 28;
            }
            else if (col.gameObject.name.Equals("box_machine_vaccine"))
            {
                coll_num = 30;
            }
            else if (col.gameObject.name.Equals("box_machine_help"))
            {
                coll_num = 26;
            }
            else if (col.gameObject.name.Equals("repair_ZHP_col"))
            {
                // The three repair colliders share coll_num 35 and differ only in the ui_sub_enter
                // index.
                coll_num = 35;
                h.script._world.ui_sub_enter(10);
            }
            else if (col.gameObject.name.Equals("repair_drug_col"))
            {
                coll_num = 35;
                h.script._world.ui_sub_enter(9);
            }
            else if (col.gameObject.name.Equals("repair_gold_col"))
            {
                coll_num = 35;
                h.script._world.ui_sub_enter(8);
            }
        }
        else if (col.gameObject.CompareTag("spot"))
        {
            coll = 2;
            h.script._world.actionbutton_icon.GetComponent<Image>().sprite = h.script._world.action_icon[2];
        }

        if (col.gameObject.CompareTag("bullet"))
        {

            h.script._world.effect_damage();

            // With player_def of 10 or more, each bullet costs 1 HP. Otherwise it costs 10 - def:
            // def 4 loses 6 HP and def 0 loses 10.
            if (h.script._player_stats.player_def >= 10)
            {
                h.script._world.player_HP -= 1;
            }
            else
            {
                h.script._world.player_HP -= 10 - h.script._player_stats.player_def;
            }
            h.script._world.check_PlayerhelthData();
        }
        else if (col.gameObject.CompareTag("NPC_talk"))
        {
            frame_talk.SetActive(true);
            // The integer Random.Range excludes its upper bound, so a is 0 to 11. Traditional text
            // shifts this to 12 to 23, so talk needs 24 sprites.
            int a = Random.Range(0, 12);
            if (h.script._world.isLangTranditional)
                a += 12;
            talk_com.sprite = talk[a];
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("cameralimit"))
        {
            h.script._world.cameralimit_stats = 0;
        }
        else if (col.gameObject.CompareTag("NPC_talk"))
        {
            frame_talk.SetActive(false);
        }
        else if (!col.gameObject.CompareTag("coin"))
        {
            coll = 0;
            h.script._world.actionbutton_icon.GetComponent<Image>().sprite = h.script._world.action_icon[0];
        }
    }


    //////////////////////
    public void SetPlayerAutoAttack()
    {
        // Each non-matching slot sets canAutoPlay to false and a match breaks out, so the result
        // is true only if some slot holds item 29 with stats 1. An empty pocket_arr leaves the
        // flag unchanged.
        for (int i = 0; i < h.script._inven_stats.pocket_arr.Length; i++)
        {
            //道具29是自動戰鬥道具
            if ((h.script._inven_stats.pocket_arr[i].item == 29) && (h.script._inven_stats.pocket_arr[i].stats == 1))
            {
                canAutoPlay = true;
                break;
            }
            canAutoPlay = false;
        }

        Debug.Log(canAutoPlay);
    }

    #region -- 自动攻击 --

    /// <summary>
    /// 开始攻击
    /// </summary>
    public void StartAttack()
    {
        playerState = PLAYERSTATE.ATTACK;
    }

    /// <summary>
    /// 释放攻击按钮
    /// </summary>
    public void ReleaseAttack()
    {
        // This resets the attack button sprite and attack_on and hides the hint. It does not
        // change playerState, so each caller sets that itself.
        h.script._player.btn_move[2].GetComponent<Image>().sprite = h.script._player.btn_move_downimg[4];
        h.script._world.attack_on = 0;
        m_goAutoPlayHint.SetActive(false);
    }

    #endregion

    /// <summary>
    /// 设置是否能够临时的自动战斗
    /// </summary>
    /// <param name="_auto"></param>
    public void SetCanTempAutoPlay(bool _auto)
    {
        cantempAutoPlay = _auto;

        // Turning temporary auto-play off also ends any running auto-attack and shows the two
        // manual-attack hints. Turning it on hides them.
        if (!_auto)
        {
            StopAutoAttack();

            //开启手动模式下的提示, 用以提示用户攻击，以便不错过出怪口
            h.script._world.autoplayhint[1].SetActive(true);
            h.script._world.autoplayhint[2].SetActive(true);

        }
        else
        {
            Debug.Log("Auto play hint.");
            h.script._world.autoplayhint[1].SetActive(false);
            h.script._world.autoplayhint[2].SetActive(false);
        }
    }

    public void attack()
    {
        if (coll.Equals(1))
        {
            // Ids below 26 open with talk, except 15, which is the zombie box machine. For
            // example, 7 uses talk, while 15 or 27 use sound.
            if ((coll_num < 26) && (coll_num != 15))
            {
                h.script._world.ui_enter_with_talk(coll_num);

            }
            else {
                h.script._world.ui_enter_with_sound(coll_num);
            }

        }
        else if (coll.Equals(2))
        {
            move_spot(spot_stats);
        }
        else
        {
            // chr_attackstop blocks new swings, and move() skips movement while it is nonzero.
            // This class sets it to 1 but never clears it.
            if (h.script._world.chr_attackstop.Equals(0))
            {
                h.script._world.chr_attackstop = 1;
                // Random.Range(0, 2) returns 0 or 1, so the two attack animations and sounds are
                // chosen with equal chance.
                if (Random.Range(0, 2).Equals(0))
                {
                    h.script._player.atk_active();
                    h.script._player.anim.SetTrigger("attack_0");
                    h.script._world.sound_play(15);
                }
                else {
                    h.script._player.atk_active();
                    h.script._player.anim.SetTrigger("attack_1");
                    h.script._world.sound_play(16);
                }
            }

            // attack_on is set even when the swing was blocked by chr_attackstop.
            h.script._world.attack_on = 1;

            // Either auto-play flag puts the player in ATTACK, which makes Update repeat attack()
            // every frame.
            if(canAutoPlay)
            {
                StartAttack(); 
            }
            else if(cantempAutoPlay)
            {
                StartAttack();
            }

        }

    }

    public void move_spot(int a)
    {
        // Spot 77 shows an interstitial ad and then still teleports. Spot 70 is refused while
        // time_stats is 3, which shows system text 17.
        if(a==77)
        {
            h.script._AD.ShowInterstitialAds();
        }
        if (a.Equals(70))
        {
            if (h.script._world.time_stats.Equals(3))
            {
                //刷新出丧尸潮不能传送
                h.script._world.effect_systemtext(17);
            }
            else
            {
                move_spot_sub(a);
            }
        }
        else
        {
            move_spot_sub(a);
        }

        // ui_clear and check_minimee run even when the teleport was refused.
        h.script._world.ui_clear();
        h.script._world.check_minimee();
    }

    private void move_spot_sub(int a)
    {
        player_object_one.transform.position = spot_object[a].transform.position;
        // playerGPS is copied from playerGPS_target, so the target must already describe the
        // destination spot.
        h.script._world.playerGPS = h.script._world.playerGPS_target;

        h.script._world.sound_play(10);
    }

    public void atk_active()
    {
        // Moves the attack hitbox object to the swing point. attack() calls this before triggering
        // the animation.
        atk_object.transform.position = atk_spot.transform.position;
    }

    public void check_move_btn()
    {
        // chr_movestats 1 means facing left and 2 means facing right. Any other value shows both
        // buttons unpressed.
        if (h.script._world.chr_movestats.Equals(1f))
        {
            btn_move[0].GetComponent<Image>().sprite = btn_move_downimg[1];
            btn_move[1].GetComponent<Image>().sprite = btn_move_downimg[2];
        }
        else if (h.script._world.chr_movestats.Equals(2f))
        {
            btn_move[0].GetComponent<Image>().sprite = btn_move_downimg[0];
            btn_move[1].GetComponent<Image>().sprite = btn_move_downimg[3];
        }
        else
        {
            btn_move[0].GetComponent<Image>().sprite = btn_move_downimg[0];
            btn_move[1].GetComponent<Image>().sprite = btn_move_downimg[2];
        }

    }

    void move() {
        // While an attack is in progress, movement input is ignored. A zero x input does not touch
        // velocity or chr_movestats, so chr_movestats keeps the last direction.
        if (h.script._world.chr_attackstop.Equals(0))
        {
            if (movevector.x < 0)
            {
                h.script._world.chr_movestats = 1f;
                if (h.script._world.fever_onoff)
                {
                    // Speed is (player_speed + 0.25 during fever + itemeffect_speed + skill 2
                    // level × speedlevelplus) × speed_down. For example, 2 + 0.25 + 0 + 3 × 0.1 =
                    // 2.55 with speed_down 1, negated for left. Vertical velocity is kept.
                    rb2d.velocity = new Vector2(-((h.script._player_stats.player_speed + 0.25f + h.script._player_stats.itemeffect_speed + h.script._player_stats.player_arr[2].player_skilllevel * h.script._player_stats.speedlevelplus) * h.script._player_stats.speed_down), rb2d.velocity.y);
                }
                else {
                    rb2d.velocity = new Vector2(-((h.script._player_stats.player_speed + h.script._player_stats.itemeffect_speed + h.script._player_stats.player_arr[2].player_skilllevel * h.script._player_stats.speedlevelplus) * h.script._player_stats.speed_down), rb2d.velocity.y);
                }
                // A negative x scale mirrors the sprite to face left. The talk frame gets the same
                // scale so its bubble flips with the player.
                objectScale = transform.localScale;
                objectScale.x = -Mathf.Abs(objectScale.x);
                transform.localScale = objectScale;
                objectScale.x = -Mathf.Abs(objectScale.x);
                frame_talk.transform.localScale = objectScale;
                ///////////////////////////////
                /////////////////////////////移动时取消自动战斗
                if (canAutoPlay)
                {
                    ReleaseAttack();

                    playerState = PLAYERSTATE.MOVE;
                }
                else if(cantempAutoPlay)
                {
                    ReleaseAttack();

                    playerState = PLAYERSTATE.MOVE;
                }

            }
            else if (movevector.x > 0)
            {
                h.script._world.chr_movestats = 2f;
                if (h.script._world.fever_onoff)
                {
                    rb2d.velocity = new Vector2((h.script._player_stats.player_speed + 0.25f + h.script._player_stats.itemeffect_speed + h.script._player_stats.player_arr[2].player_skilllevel * h.script._player_stats.speedlevelplus) * h.script._player_stats.speed_down, rb2d.velocity.y);
                }
                else
                {
                    rb2d.velocity = new Vector2((h.script._player_stats.player_speed + h.script._player_stats.itemeffect_speed + h.script._player_stats.player_arr[2].player_skilllevel * h.script._player_stats.speedlevelplus) * h.script._player_stats.speed_down, rb2d.velocity.y);
                }
                // Facing right forces a positive x scale on both the player and the talk frame.
                objectScale = transform.localScale;
                objectScale.x = Mathf.Abs(objectScale.x);
                transform.localScale = objectScale;
                frame_talk.transform.localScale = objectScale;

                //////////////////////
                ///////////////////////移动时取消自动战斗
                if (canAutoPlay)
                {
                    ReleaseAttack();
                    playerState = PLAYERSTATE.MOVE;
                }
                else if(cantempAutoPlay)
                {
                    ReleaseAttack();
                    playerState = PLAYERSTATE.MOVE;
                }
            }

        }
        check_move_btn();
    }

    Vector3 pollinput()
    {
        Vector3 dir = Vector3.zero;
        // Only the horizontal axis is read. A magnitude above 1 is normalized, which clamps x to
        // -1 or 1, and move() uses only its sign.
        dir.x = joystick.Horizontal();
        if (dir.magnitude > 1)
            dir.Normalize();
        return dir;

    }

    // Update is called once per frame
    void Update()
    {
        // Input and movement come first, so the animators receive this frame's chr_movestats.
        movevector = pollinput();
        move();

        anim.SetFloat("movestats", h.script._world.chr_movestats);
        anim_cart.SetFloat("movestats_cart", h.script._world.chr_movestats);
        anim_trash.SetFloat("trash_stauts", h.script._world.trash_stauts);
        anim_trash.SetFloat("movestats", h.script._world.chr_movestats);

        #region -- 自动攻击--

        // Each frame in ATTACK calls attack(), which still dispatches on coll. While overlapping
        // an npc or spot, it reopens that UI or teleports instead of swinging.
        if (canAutoPlay)
        {
            //Action循环形式
            if (playerState == PLAYERSTATE.ATTACK)
            {

                attack();

                //UI提示可以自动攻击
                m_goAutoPlayHint.SetActive(true);

            }
        }
        else if (cantempAutoPlay)
        {
            //Action循环形式
            if (playerState == PLAYERSTATE.ATTACK)
            {

                attack();

                //UI提示可以自动攻击
                m_goAutoPlayHint.SetActive(true);

            }
        }

        #endregion

    }

    /// <summary>
    /// 脚本界面设置
    /// </summary>
    public void StopAutoAttack()
    {
        // Returns the player to IDLE, so Update stops repeating attack().
        ReleaseAttack();
        playerState = PLAYERSTATE.IDLE;
    }
}
