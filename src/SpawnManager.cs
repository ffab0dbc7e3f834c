/*
 * Pools inactive copies of the prefabs by name under this transform. Initialize or LoadSceneObject
 * picks a per-scene count array, prewarms the pool across frames and then calls the stored
 * callback. GetSpawnObject takes the first pooled copy of a prefab, or instantiates a new one.
 * PutbackSpawnObject deactivates an object, parents it here and files it under its name with
 * anything from its first parenthesis cut off. SpawnType values serve as prefab indices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager instance;
    public GameObject[] prefabs;
    /// <summary>
    /// Entry i is how many copies of prefabs[i] are prewarmed, so these arrays must not be longer
    /// than prefabs.
    /// </summary>
    public int[] prefabsNum1 = new int[] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6,2,18 };
    public int[] prefabsNum2 = new int[] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6,2,18 };
    public int[] prefabsNum3 = new int[] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6,2,18 };
    public Dictionary<string, List<GameObject>> objectDicPool;

    public delegate void LoadSceneAssetCallback();
    private LoadSceneAssetCallback callback;
    private int[] curPrefabNumArr;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }
    public void Initialize(LoadSceneAssetCallback _callback)
    {
        // The pool is created only here, so Initialize must run before any get, put back or
        // LoadSceneObject call.
        objectDicPool = new Dictionary<string, List<GameObject>>();
        callback = _callback;
        // Initialize always prewarms with the first count array.
        StartCoroutine("LoadAsset",1);
    }
    
    public void LoadSceneObject(int sceneID,LoadSceneAssetCallback _callback)
    {
        callback = _callback;
        StartCoroutine("LoadObjectAsset", sceneID);
    }

    IEnumerator LoadObjectAsset(int sceneId)
    {
        // Destroys the pooled children one per frame before clearing the dictionary. Objects
        // handed out and not returned are not children here and survive.
        while (this.transform.childCount > 0)
        {
            Destroy(this.transform.GetChild(0).gameObject);
            yield return 1;
        }
        objectDicPool.Clear();
        System.GC.Collect();
        // Any other scene id keeps the previous count array.
        if (sceneId == 1)
        {
            curPrefabNumArr = prefabsNum1;
        }
        else if (sceneId == 2)
        {
            curPrefabNumArr = prefabsNum2;
        }
        else if (sceneId == 3)
        {
            curPrefabNumArr = prefabsNum3;
        }
        for (int i = 0; i < curPrefabNumArr.Length; i++)
        {
            for (int j = 0; j < curPrefabNumArr[i]; j++)
            {
                // Copies are created far above the scene and put in the pool at once.
                GameObject obj = (GameObject)Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity);
                PutbackSpawnObject(obj);        
                // LoadObjectAsset yields after each copy, while LoadAsset yields after each prefab
                // type.
                yield return 1;
            }
        }
        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator LoadAsset(int sceneId)
    {
        Debug.Log("SpawnManager LoadAsset");
        if (sceneId == 1)
        {
            curPrefabNumArr = prefabsNum1;
        }
        else if (sceneId == 2)
        {
            curPrefabNumArr = prefabsNum2;
        }
        else if (sceneId == 3)
        {
            curPrefabNumArr = prefabsNum3;
        }
        for (int i = 0; i < curPrefabNumArr.Length; i++)
        {
            for (int j = 0; j < curPrefabNumArr[i]; j++)
            {                
                GameObject obj = (GameObject)Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity);
                PutbackSpawnObject(obj);
            }
            yield return 1;
            // Each prefab type adds an equal share, so a full pass adds 0.1 to load progress; with
            // 17 types, each adds about 0.0059.
            AssetManager.instance.loadedAssetPercent += 0.1f/curPrefabNumArr.Length;
        }
        if (callback != null)
        {
            callback();
        }
        Debug.Log("SpawnManager LoadAsset Finish");
    }

    void Update()
    {

    }

    /// <summary>
    /// Shared scratch fields reused by the get and put back calls.
    /// </summary>
    List<GameObject> tmpList;
    GameObject obj;
    public GameObject GetSpawnObject(SpawnType type)
    {
        // Pool keys are prefab names, which match the trimmed names set by PutbackSpawnObject.
        if (objectDicPool.TryGetValue(prefabs[(int)type].name,out tmpList) && tmpList.Count > 0)
        {
            obj = tmpList[0];
            // Takes from the front of the list. The object stays inactive, so callers activate it
            // themselves.
            tmpList.RemoveAt(0);
            obj.transform.parent = null;
            return obj; 
        }
        else
        {
            // An empty pool grows by instantiating; the new copy joins the pool only when it is
            // put back.
            obj = (GameObject)Instantiate(prefabs[(int)type], new Vector3(0, 1000, 0), Quaternion.identity);
            Debug.Log("Instantiate : "+obj);
            return obj;
        }
    }

    public void PutbackSpawnObject(GameObject obj)
    {
        if (this.transform == null)
        {
            Destroy(obj);
        }

        // Example: Rock(Clone) becomes Rock. A name that starts with a parenthesis is left as it
        // is, since the index must be above 0.
        if (obj.name.IndexOf("(") > 0)
        {
            obj.name = obj.name.Substring(0, obj.name.IndexOf("("));
        } 
        obj.SetActive(false);
        obj.transform.parent = this.transform;

        
        if (objectDicPool.TryGetValue(obj.name,out tmpList))
        {
            // Putting back the same object a second time is logged, and the object is not added
            // twice.
            if (tmpList.Contains(obj))
            {
                Debug.Log(obj + " already exist");
            }
            else 
            {
                tmpList.Add(obj);
            }
        }
        else 
        {
            tmpList = new List<GameObject>();
            tmpList.Add(obj);     
            objectDicPool.Add(obj.name, tmpList);      
        }
    }

    /// <summary>
    /// Reverse lookup from prefab name to index; unknown names map to Shikuai1.
    /// </summary>
    private SpawnType GetObjectSpawnType(string objName)
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i].name == objName)
            {
                return (SpawnType)i;
            }
        }

        return SpawnType.Shikuai1;
    }
}
