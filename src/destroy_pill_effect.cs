/*
 * Pooled effect that shows machine group 1's value for the current level as two digit sprites at
 * the attack spot. It frees itself to the pool after 0.97 s.
 */
using UnityEngine;

public class destroy_pill_effect : MonoBehaviour
{
    public GameObject[] num;

    private void OnEnable()
    {
        // "00" pads 5 to "05". Only the first two characters are drawn, so 123 would show 1 and 2.
        string splitstring = h.script._all_stats.machine_arr[1].num[h.script._world.machine_level[1]].ToString("00");
        char[] cNumber = splitstring.ToCharArray();

        num[0].GetComponent<SpriteRenderer>().sprite = h.script._world.num_image[int.Parse(cNumber[0].ToString())];
        num[1].GetComponent<SpriteRenderer>().sprite = h.script._world.num_image[int.Parse(cNumber[1].ToString())];

        gameObject.transform.position = h.script._player.atk_spot.transform.position;

        Invoke("Destroy", 0.97f);
    }

    private void Destroy()
    {

        h.script._objPool.Free(this.gameObject);
    }

    private void OnDisable()
    {

        // Stops a pending Destroy from firing after the object is reused.
        CancelInvoke();
    }
}
