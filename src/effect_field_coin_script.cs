/*
 * Pooled coin that launches from the attack spot with a random upward push. On touching a
 * Player-tagged object it stops, plays a sound and its "get" animation, and adds 2 gold. It
 * returns to the pool after 3.5 to 4.5 s.
 */
using UnityEngine;

public class effect_field_coin_script : MonoBehaviour
{
    Rigidbody2D object_coin;
    GameObject parents_object;
    Animator anim_get;
    CircleCollider2D object_coin_col;

    void OnEnable()
    {
        object_coin = gameObject.GetComponent<Rigidbody2D>();
        object_coin_col = gameObject.GetComponent<CircleCollider2D>();
        // A pickup left the collider as a trigger, so it is reset here on reuse.
        object_coin_col.isTrigger = false;
        anim_get = gameObject.GetComponent<Animator>();

        gameObject.transform.position = h.script._player.atk_spot.transform.position;


        // Replaces the FreezePosition set at pickup so the coin can move again.
        object_coin.constraints = RigidbodyConstraints2D.None;
        object_coin.constraints = RigidbodyConstraints2D.FreezeRotation;
        // The direction is x in [-0.75, 0.75] with y = 2, scaled by 4.5 to 9.5. For example, (0.5,
        // 2) × 6 = (3, 12).
        object_coin.AddForce(new Vector2(Random.Range(-0.75f, 0.75f), 2) * Random.Range(4.5f, 9.5f));

        Invoke("Destroy", Random.Range(3.5f, 4.5f));
    }

    private void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag == "Player")
        {
            // Once the collider is a trigger, this collision callback no longer fires, so the gold
            // is added once per spawn.
            object_coin_col.isTrigger = true;
            object_coin.constraints = RigidbodyConstraints2D.FreezePosition;
            h.script._world.sound_play(17);
            anim_get.SetTrigger("get");
            h.script._world.gold += 2;
            h.script._world.check_moneyData();
        }
    }

    private void Destroy()
    {
        h.script._objPool.Free(this.gameObject);
    }

    private void OnDisable()
    {

        CancelInvoke();
    }
}
