using UnityEngine;

public class destroy_object : MonoBehaviour
{
    void OnEnable()
    {
        Vector3 r = h.script._player.atk_spot.transform.position;
        gameObject.transform.position = r;

        // Freed to the pool after 0.97 s. CancelInvoke in OnDisable keeps a stale timer from
        // freeing the object after reuse.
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
