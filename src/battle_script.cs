/*
 * Runs a tap battle. battle_start shows the chosen enemy, resets hp and the punch gauge, and
 * starts the "battle" coroutine. Each tap raises the gauge and deals damage by gauge tier. The
 * coroutine drains the gauge every 0.033 s and calls battle_end(1) once hp reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class battle_script : MonoBehaviour
{
    public Image[] bttale_hp_bar;
    public Text[] battle_hp_text;
    public Text[] battle_lv_text;
    public Image bttale_punch_gage;
    /// <summary>
    /// Punch gauge, about 0 to 1. Each tap adds 0.05 and each tick removes battle_gage_decrement.
    /// Its level picks the damage tier.
    /// </summary>
    float punch_stats;
    int enermy_hp_now;
    public int enermy_num;
    public bool battle_onoff;
    public GameObject enermy_face_object;
    public float battle_gage_decrement;

    public void battle_start()
    {
        h.script._world.ui_enter(24);
        for (int i=0;i< h.script._all_stats.enermy_arr.Length;i++)
        {
            h.script._all_stats.enermy_arr[i].enermy_object.SetActive(false);
        }
        h.script._all_stats.enermy_arr[enermy_num].enermy_object.SetActive(true);

        enermy_hp_now = h.script._all_stats.enermy_arr[enermy_num].hp;
        battle_lv_text[1].text = h.script._all_stats.enermy_arr[enermy_num].level.ToString();
        battle_gage_decrement = h.script._all_stats.enermy_arr[enermy_num].gage_decrement;
        punch_stats = 0;

        bttale_punch_gage.fillAmount = punch_stats;
        check_battle_stats();
        // Started by name so StopCoroutine("battle") in battle_end can stop it.
        StartCoroutine("battle");
        battle_onoff = true;
    }

    /// <summary>
    /// With v == 1 (the win path), a reward is given: Random.Range(0,2) yields 0 or 1, so the
    /// player gets either 1 dia or 50 to 19999 gold (the int upper bound is exclusive). Any other v
    /// just closes the battle.
    /// </summary>
    public void battle_end(int v)
    {
        if (v.Equals(1))
        {
            battle_onoff = false;
            StopCoroutine("battle");
            h.script._world.ui_exit(24);
            switch (Random.Range(0,2))
            {
                case 0:
                    h.script._world.effect((int)effects.dia_plus);
                    h.script._world.dia++;
                    break;
                case 1:
                    h.script._world.effect((int)effects.gold_plus);
                    h.script._world.gold += Random.Range(50, 20000);
                    break;
            }
            h.script._world.check_moneyData();
        }
        else
        {
            battle_onoff = false;
            StopCoroutine("battle");
            h.script._world.ui_exit(24);
        }
    }

    IEnumerator battle()
    {
        while (gameObject!=null)
        {
            // When hp is 0 or below, the else branch calls battle_end(1), which stops this
            // coroutine by name.
            if (enermy_hp_now > 0)
            {

                if (punch_stats > 0)
                {
                    punch_stats -= battle_gage_decrement;
                    bttale_punch_gage.fillAmount = punch_stats;
                    yield return new WaitForSeconds(0.033f);
                }else
                    yield return new WaitForSeconds(0.033f);
            }
            else
            { battle_end(1);
                yield return new WaitForSeconds(1);
            }
        }
    }

    void check_battle_stats()
    {
        // For example, 37 hp left of 50 shows "37/50".
        h.script._battle.battle_hp_text[1].text = enermy_hp_now + "/" + h.script._all_stats.enermy_arr[enermy_num].hp.ToString();
        // The float cast keeps the ratio from integer-dividing to 0.
        bttale_hp_bar[1].fillAmount = (float)enermy_hp_now / h.script._all_stats.enermy_arr[enermy_num].hp;
        h.script._world.check_PlayerhelthData();
    }

    /// <summary>
    /// Raises the gauge first, then deals damage by its new level. Up to 0.5 deals 1 (2 with
    /// itemeffect_bat), above 0.5 up to 0.8 deals 3 (5), and above 0.8 deals 9 (12). For example,
    /// at 0.6 a tap deals 3. The gauge only grows while below 1.
    /// </summary>
    public void btn_battle_attack()
    {
        h.script._player_stats.effectsound_play(10);
        if (punch_stats<1)
        {
            punch_stats += 0.05f;
        }
        bttale_punch_gage.fillAmount = punch_stats;

        if (punch_stats<=0.5f) {
            if (h.script._player_stats.itemeffect_bat)
                enermy_hp_now -= 2;
            else
                enermy_hp_now -= 1;
        }
        else if (punch_stats>0.5f && punch_stats<=0.8f) {
            if (h.script._player_stats.itemeffect_bat)
                enermy_hp_now -= 5;
            else
                enermy_hp_now -= 3;

        } else {
            if (h.script._player_stats.itemeffect_bat)
                enermy_hp_now -= 12;
            else
                enermy_hp_now -= 9;
        }
        // Refreshes the hp text and bar. The coroutine's next tick ends the battle if hp fell to
        // 0.
        check_battle_stats();
    }
}
