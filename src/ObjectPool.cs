/*
 * Data-only pool record: source, maxAmount, folder and an unused-instance list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    public GameObject source;
    public int maxAmount;
    public GameObject folder;
    public List<GameObject> unusedList = new List<GameObject>();
}
