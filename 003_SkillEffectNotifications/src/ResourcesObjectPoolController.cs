/*
 * Caches prefabs loaded from Resources, keyed by path. Init preloads the paths in
 * preLoadingGameObjectList, and Pop loads any path not yet cached, so both fill one dictionary.
 * Pop returns the loaded asset itself, not an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesObjectPoolController : MonoBehaviour
{

    public class Entry
    {
        public string prefabName;
        public GameObject prefab;
    }

    private Dictionary<string, GameObject> preloadingGameObjectDict = new Dictionary<string, GameObject>();
    private static ResourcesObjectPoolController _instance;
    public List<string> preLoadingGameObjectList;

    /// <summary>
    /// Looks for an existing component in the scene first; if there is none, it logs an error and
    /// creates a new GameObject carrying one.
    /// </summary>
    public static ResourcesObjectPoolController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ResourcesObjectPoolController)) as ResourcesObjectPoolController;

                if (!_instance)
                {
                    Debug.LogError("Error");

                    GameObject obj = new GameObject();
                    obj.name = "ResourcesObjectPoolController";
                    _instance = obj.AddComponent(typeof(ResourcesObjectPoolController)) as ResourcesObjectPoolController;


                }
            }

            return _instance;
        }
    }
    void Init()
    {
        foreach (var item in preLoadingGameObjectList)
        {
            // A path listed twice is loaded only once, and a path that fails to load is left out
            // of the dictionary.
            if (preloadingGameObjectDict.ContainsKey(item) == false)
            {
                GameObject go = Resources.Load(item) as GameObject;
                if (null != go)
                {
                    preloadingGameObjectDict.Add(item, go);
                }
            }
        }
    }
    public GameObject Pop(string prefabPathName)
    {
        if (preloadingGameObjectDict.ContainsKey(prefabPathName) == false)
        {
            GameObject go = Resources.Load(prefabPathName) as GameObject;
            if (null != go)
            {
                preloadingGameObjectDict.Add(prefabPathName, go);
            }
        }

        GameObject prefab;
        // A failed load adds no entry, so TryGetValue leaves prefab null and null is returned. The
        // load is tried again on the next call.
        preloadingGameObjectDict.TryGetValue(prefabPathName, out prefab);
        return prefab;
    }

    public void Push(GameObject go)
    {
        // The object is destroyed rather than kept for reuse.
        Object.Destroy(go);    
    }
}
