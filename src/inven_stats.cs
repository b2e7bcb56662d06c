/*
 * Inspector-filled slot tables. Each inventory entry holds its objects, count text, state, item
 * and count. Each pocket entry holds an object, state and item.
 */
using UnityEngine;
using UnityEngine.UI;

public class inven_stats : MonoBehaviour
{
    [System.Serializable]
    public class inven
    {
        public GameObject inven_object;
        public GameObject inven_num_object;
        public Text inven_num_text;
        public int stats;
        public int item;
        public int item_num;

    }
    [SerializeField]
    public inven[] inven_arr;
    [System.Serializable]
    [SerializeField]
    public class pocket
    {
        public GameObject pocket_object;
        public int stats;
        public int item;

    }
    public pocket[] pocket_arr;
}
