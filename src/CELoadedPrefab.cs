using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CELoadedPrefab
{
	public string path = string.Empty;
	public string keyword = string.Empty;
	public UnityEngine.Object prefab;
	public int reuseNum = 1;
	public List<GameObject> reuseList = new List<GameObject>();
	
	
	/// <summary>
	/// 需要做什麼事再SetActive
	/// ex.y.SetActive(true);
	/// </summary>
	/// <returns></returns>
	public GameObject TryGetReuseItem()
	{
		// Unity's overloaded == treats destroyed objects as null, so instances destroyed elsewhere
		// are dropped here and rebuilt later.
		reuseList.RemoveAll(x => x == null);
		// Each call makes one new instance until reuseNum exist, then cycles through them: with
		// reuseNum 2, calls return A, B, A, B.
		if (reuseList.Count < reuseNum)
		{
			var item = UnityEngine.Object.Instantiate(prefab) as GameObject;
			if (isPersisit)
			{
				// Parents the instance under the manager object's transform.
				item.transform.SetParent(CELoaderCommonManager.Instance.transform);
			}
			reuseList.Add(item);
		}
		if (currentUsingIndex >= reuseList.Count)
		{
			currentUsingIndex = 0;
		}
		var res = reuseList[currentUsingIndex];
		currentUsingIndex++;

		return res;
	}
	public bool isPersisit;

	private int currentUsingIndex;
	public void CleanAll()
	{
		// A passed-in object ("not_res_" path) belongs to its caller and is kept.
		if (!path.Contains("not_res"))
		{
			UnityEngine.Object.Destroy(prefab);
		}
		CleanReuse();
	}
	/// <summary>
	/// Destroys the pooled instances but leaves their references in reuseList.
	/// </summary>
	public void CleanReuse()
	{
		foreach (var r in reuseList)
		{
			UnityEngine.Object.Destroy(r);
		}
	}
}
