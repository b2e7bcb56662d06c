/*
 * Pooled effect that shows machine group 0's value for the current machine level as digit sprites
 * at the attack spot. It returns to the pool after 0.97 s.
 */
using UnityEngine;

public class destroy_gold_effect : MonoBehaviour
{

    public GameObject[] num;

    private void OnEnable()
    {
        // "000" pads the value, so 7 becomes "007". num therefore needs as many entries as there
        // are characters.
        string splitstring = h.script._all_stats.machine_arr[0].num[h.script._world.machine_level[0]].ToString("000");
        char[] cNumber = splitstring.ToCharArray();

        for (int i = 0; i < cNumber.Length; i++)
        {
            num[i].GetComponent<SpriteRenderer>().sprite = h.script._world.num_image[int.Parse(cNumber[i].ToString())];

        }
        gameObject.transform.position = h.script._player.atk_spot.transform.position;

        Invoke("Destroy", 0.97f);
    }


    private void Destroy()
    {

        h.script._objPool.Free(this.gameObject);
    }

    private void OnDisable()
    {

        // Cancels the pending Destroy so a recycled object isn't freed early.
        CancelInvoke();
    }
}
