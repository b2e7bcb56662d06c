/*
 * Keeps one CELoadedPrefab entry per source, keyed by its path: either a Resources path, or
 * "not_res_" plus the instance ID for an object passed in directly. Instantiation requests look
 * the key up and create and register an entry only on the first request, then hand out objects
 * through the entry's TryGetReuseItem. Entries can be dropped one at a time by key or in groups by
 * the keyword given at registration, and the manager object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class CELoaderCommonManager : MonoBehaviour {


    private static CELoaderCommonManager _Instance;
	public static void CreateManager(){
		GameObject obj = new GameObject ("CEUICommonManager");
		obj.AddComponent<CELoaderCommonManager> ();
		_Instance = obj.GetComponent<CELoaderCommonManager> ();
        DontDestroyOnLoad(obj);
	}
    public static CELoaderCommonManager Instance {
		get{
			if (_Instance == null) {
				CreateManager ();
			}
			return _Instance;
		}
	}

    public List<CELoadedPrefab> loadedPrefabs = new List<CELoadedPrefab>();

    // Use this for initialization
    void Awake () {
		
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Matches are gathered first because removing from loadedPrefabs inside its own foreach would
    /// invalidate the enumerator. Entries registered with the default keyword all share "", so
    /// passing "" drops every one of them.
    /// </summary>
    public void UnloadPrefabsByKeyword(string s)
    {
        List<CELoadedPrefab> tempList = new List<CELoadedPrefab>();
        foreach (var item in loadedPrefabs)
        {
            if (item.keyword == s)
            {
                tempList.Add(item);
            }
        }

        foreach (var item in tempList)
        {
            // CleanAll keeps the object of a passed-in ("not_res_") entry and cleans only its copies.
            item.CleanAll();
            loadedPrefabs.Remove(item);
        }
    }

    public void UnloadPrefab(string path)
    {
        foreach (var item in loadedPrefabs)
        {
            if (item.path == path)
            {
                item.CleanAll();
                // Removing while enumerating is only tolerated because the break leaves the loop
                // before the enumerator advances again.
                loadedPrefabs.Remove(item);
                break;
            }
        }
    }

    public CELoadedPrefab GetLoadedPrefabByPath(string path)
    {
        foreach (var item in loadedPrefabs)
        {
            if (item.path == path)
            {
                return item;
            }
        }
        return null;
    }
    

    /// <summary>
    /// Only finds entries made by the GameObject overload of InstantiateGameObject, since only that
    /// overload builds keys of this form.
    /// </summary>
    public CELoadedPrefab GetLoadedPrefabByGameObject(GameObject go)
    {
        string p = "not_res_" + go.GetInstanceID();
        foreach (var item in loadedPrefabs)
        {
            if (item.path == p)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// reuseNum and registerKeyword only take effect when the entry is first created; later calls
    /// for the same path return from the existing entry and ignore them. A path that Resources
    /// cannot load yields null and registers nothing.
    /// </summary>
    public GameObject InstantiateGameObject(string path, int reuseNum = 1,string registerKeyword = "")
    {
        var loadedPrefab = GetLoadedPrefabByPath(path);
        if (loadedPrefab != null)
        {
            return loadedPrefab.TryGetReuseItem();
        }
        else
        {
            var loadedObj = Resources.Load(path);
            if (loadedObj)
            {
                CELoadedPrefab newPrefab = new CELoadedPrefab();
                newPrefab.prefab = loadedObj;
                newPrefab.reuseNum = reuseNum;
                newPrefab.keyword = registerKeyword;
                newPrefab.path = path;
                loadedPrefabs.Add(newPrefab);
                return newPrefab.TryGetReuseItem();
            }
        }
        return null;
    }

    public GameObject InstantiateGameObject(GameObject ins, int reuseNum = 1, string registerKeyword = "")
    {
        var loadedPrefab = GetLoadedPrefabByPath("not_res_"+ins.GetInstanceID());
        if (loadedPrefab != null)
        {
            return loadedPrefab.TryGetReuseItem();
        }
        else
        {
            if (ins)
            {
                CELoadedPrefab newPrefab = new CELoadedPrefab();
                newPrefab.prefab = ins;
                newPrefab.reuseNum = reuseNum;
                newPrefab.keyword = registerKeyword;
                newPrefab.path = "not_res_"+ ins.GetInstanceID();
                loadedPrefabs.Add(newPrefab);
                return newPrefab.TryGetReuseItem();
            }
        }
        return null;
    }
    
    
    

}
