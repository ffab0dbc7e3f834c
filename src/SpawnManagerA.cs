/*
 * Keeps pools of inactive prefab instances, keyed by prefab name and parented under this object.
 * Initialize creates the pool and fills it for scene 1 over several frames, raising the shared
 * load percentage as it goes. LoadSceneObject destroys the pooled children, clears the pool and
 * refills it for the given scene. GetSpawnObject takes an instance from the pool or makes a new
 * one, and PutbackSpawnObject returns it. Initialize must run before the other methods, since it
 * creates the dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnManagerA : MonoBehaviour {
    public delegate void LoadSceneAssetCallback();
    public static SpawnManagerA instance;
    public GameObject[] prefabs;

    /// <summary>
    /// Entry i is how many copies of prefabs[i] to preload. All three scene arrays hold the same 17
    /// counts, so prefabs needs at least 17 entries.
    /// </summary>
    public int[] prefabsNum1 = new int[] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };
    public int[] prefabsNum2 = new int[] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };
    public int[] prefabsNum3 = new int[] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 }; 

    public Dictionary<string, List<GameObject>> objectDicPool;

    LoadSceneAssetCallback callback;

    int[] curPrefabNumArr;
    List<GameObject> tmpList;
    GameObject obj;

    void Awake() {
        instance = this;
    }
    // Use this for initialization
    void Start() {

    }

    public void Initialize(LoadSceneAssetCallback _callback) {
        objectDicPool = new Dictionary<string, List<GameObject>>();
        callback = _callback;
        StartCoroutine("LoadAsset", 1);
    }

    public void LoadSceneObject(int sceneID, LoadSceneAssetCallback _callback) {
        callback = _callback;
        StartCoroutine("LoadObjectAsset", sceneID);
    }

    IEnumerator LoadObjectAsset(int sceneId) {

        // Destroy takes effect at the end of the frame, so waiting a frame after each call lets
        // childCount drop before the next check.
        while (transform.childCount > 0) {
            GameObject.Destroy(transform.GetChild(0).gameObject);
            yield return 1;
        }
        objectDicPool.Clear();
        System.GC.Collect();

        // A sceneId other than 1 to 3 keeps whichever array was used last.
        if (sceneId == 1) {
            curPrefabNumArr = prefabsNum1;
        } else if (sceneId == 2) {
            curPrefabNumArr = prefabsNum2;
        } else if (sceneId == 3) {
            curPrefabNumArr = prefabsNum3;
        }

        for (int i = 0; i < curPrefabNumArr.Length; i++) {
            for (int j = 0; j < curPrefabNumArr[i]; j++) {
                GameObject obj = GameObject.Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                PutbackSpawnObject(obj);
                // This yields after every instance, so the reload spreads over at least 103 frames
                // with the default counts.
                yield return 1;
            }
        }

        if (callback != null) {
            callback();
        }
    }

	IEnumerator LoadAsset(int sceneId){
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

        for (int i = 0; i < curPrefabNumArr.Length; i++) { 
            for (int j = 0; j < curPrefabNumArr[i]; j++) {
                GameObject obj = GameObject.Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                PutbackSpawnObject(obj);
            }
            // This yields once per prefab type, and each type adds 0.1 divided by the array length
            // to loadedAssetPercent, so all 17 types together add 0.1.
            yield return 1;
            AssetManager.instance.loadedAssetPercent += 0.1f / curPrefabNumArr.Length;
        }

        if (callback != null) {
            callback();
        }
        Debug.Log("SpawnManager LoadAsset Finish");
	}


	// Update is called once per frame
	void Update () {
	
	}


    public GameObject GetSpawnObject(SpawnType type) {
        // The pool is looked up by prefab name, which matches because PutbackSpawnObject strips
        // the clone suffix from instance names.
        if (objectDicPool.TryGetValue(prefabs[(int)type].name, out tmpList) && tmpList.Count > 0){
            obj = tmpList[0];
            tmpList.RemoveAt(0);
            obj.transform.parent = null;
            return obj;
        }
        else{
            obj = (GameObject)GameObject.Instantiate(prefabs[(int)type], new Vector3(0, 1000, 0), Quaternion.identity);
            Debug.Log("Instantiate : " + obj);
            return obj;
        }
    }

    public void PutbackSpawnObject(GameObject obj)
    {
		if(transform == null){
			GameObject.Destroy(obj);
		}
        // Instantiate names copies like Name(Clone), so cutting at the first '(' makes the key the
        // prefab name. A name that starts with '(' is left whole.
        if(obj.name.IndexOf("(") > 0){
            obj.name = obj.name.Substring(0, obj.name.IndexOf("("));
        }
        obj.SetActive(false);
        obj.transform.parent = transform;
        if(objectDicPool.TryGetValue(obj.name, out tmpList)){
            // Returning the same object twice is logged, and the object is not added again.
            if(!tmpList.Contains(obj))
            {
                tmpList.Add(obj);
            }
            else
            { 
                Debug.Log(obj + " already exist");
            } 
        }
        else{
            tmpList = new List<GameObject>();
            tmpList.Add(obj);
            objectDicPool.Add(obj.name, tmpList);
        }
    }

    SpawnType GetObjectSpawnType(string objName) {
        for (int i = 0; i < prefabs.Length; i++){
            if (prefabs[i].name.Equals(objName))
            {
                return (SpawnType)i;
            }
        }
        return SpawnType.Shikuai1;
    }

}
