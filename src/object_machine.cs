/*
 * Pays out a resource each time an attack collider enters a machine's trigger. Machine 0 adds gold
 * and machine 1 adds drug, each taken from machine_arr at that machine's current level; any other
 * number adds 30 to the generator. Each payout plays the hit animation, a sound and a pooled
 * effect.
 */
using UnityEngine;

public class object_machine : MonoBehaviour
{
    public int machine_num;
    private Animator object_anim;
    public GameObject attack_effect;

    // Start is called before the first frame update
    void Start()
    {
        object_anim = gameObject.GetComponent<Animator>();
    }
    private void OnTriggerEnter2D(Collider2D col)   // 트리거인 경우의 충돌감지
    {
        if (col.gameObject.CompareTag("attack_col"))
        {
            object_anim.SetTrigger("attack_col");
            if (machine_num.Equals(0))
            {
                h.script._world.gold += h.script._all_stats.machine_arr[0].num[h.script._world.machine_level[0]];
                random_soundeffect();
                h.script._objPool.Get("gold_effect");
            }
            else if(machine_num.Equals(1))
            {
                h.script._world.drug += h.script._all_stats.machine_arr[1].num[h.script._world.machine_level[1]];
                random_soundeffect();
                h.script._objPool.Get("pill_effect");
            }
            else
            {
                h.script._world.generator += 30;
                random_soundeffect();
                h.script._objPool.Get("ZHP_effect");
                h.script._world.check_PlayerhelthData();
            }
        }
        // This sits outside the tag check, so money data is refreshed on every trigger entry, paid
        // or not.
        h.script._world.check_moneyData();
    }
    void random_soundeffect()
    {
        // Range(0, 3) yields 0, 1 or 2, so sound 7 plays one time in three and sound 6 otherwise.
        if (Random.Range(0, 3).Equals(0))
        {
            h.script._player_stats.effectsound_play(7);
        }
        else
        {
            h.script._player_stats.effectsound_play(6);
        }
    }
}
