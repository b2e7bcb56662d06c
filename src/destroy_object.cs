/*
 * Places a pooled object at the attack spot and frees it back to the pool 0.97 s after each
 * enable.
 */
using UnityEngine;

public class destroy_object : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.transform.position = h.script._player.atk_spot.transform.position;

        Invoke("Destroy", 0.97f);
    }
    void Destroy()
    {

        h.script._objPool.Free(this.gameObject);
    }
    private void OnDisable()
    {

        CancelInvoke();
    }
}
