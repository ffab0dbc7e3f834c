/*
 * Pools road-segment instances per theme and hands them out by road name, loads a theme's roads
 * over several frames, swaps themes by destroying old pooled roads before loading new ones, and
 * pools coins. Each road is keyed by its name, Road_<theme>_<map>, and the theme number picks the
 * dictionary at dicArrys[theme - 1]. LoadAsset must run after Awake; it starts the first load,
 * which also builds the tutorial roads and coins and then calls the stored callback. LoadNewGround
 * later starts the swap coroutine, which hands off to SpawnManager and ends in OnSceneMapLoaded,
 * where SceneId moves to the new theme.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class AssetManager : MonoBehaviour
{

    //ThemeId 3彩虹路 0boss路

    public static AssetManager instance;

    public GameObject[] RainbowRoadList; //彩虹

    public GameObject[] LoadingRoadList;

    public GameObject[] BossRoadList;

    public GameObject[] TutorialRoads; //教学

    /// <summary>
    /// One dictionary per theme, at index theme - 1, mapping a road name without a (Clone) suffix
    /// to its idle instances; getObject always takes from the front of a list.
    /// </summary>
    public Dictionary<string, List<GameObject>>[] dicArrys; //场景路子

    /// <summary>
    /// Sizes both dicArrys and SceneLoopTime, so theme numbers must run from 1 to 4.
    /// </summary>
    private readonly int countThemes = 4;

    /// <summary>
    /// Scratch output for TryGetValue, shared by addObject, getObject and LoadPartofSceneAsset; it
    /// carries no meaning between calls.
    /// </summary>
    private List<GameObject> tmpList;

    Transform trans;

    public int curMapId;

    public GroundsConfig groundsConfig;

    public OnAssetLoaded assetLoadedCallBack;

    private bool assetLoaded = false;

    /// <summary>
    /// Loading progress from 0 to 1: map loading adds about 0.9 in total, and later stages pin it
    /// to 0.9 or 1.0.
    /// </summary>
    public float loadedAssetPercent = 0;

    /// <summary>
    /// Parking position (y = 1000) given to every road passed to addObject and every coin put back.
    /// </summary>
    private Vector3 initLocation = new Vector3(0, 1000, 0);


    /// <summary>
    /// Incremented per theme in LoadNewGround; LoadAsset resets the array and sets the start
    /// theme's count to 1.
    /// </summary>
    public int[] SceneLoopTime; //地图循环次数, 用来注册对象池

    //生成
    public static int createIndex = 0;
    //销毁
    public static int destroyIndex = 0;

    void Awake()
    {
        instance = this;

        // Every theme dictionary is created up front, so addObject and getObject can index
        // dicArrys without null checks.
        dicArrys = new Dictionary<string, List<GameObject>>[countThemes];

        for (int i = 0; i < countThemes; i++)
        {
            dicArrys[i] = new Dictionary<string, List<GameObject>>();
        }

        trans = transform;

    }

    // Use this for initialization
    public void LoadAsset(OnAssetLoaded callBack)
    {
        // A fresh array on each LoadAsset call drops the counts from any earlier run.
        SceneLoopTime = new int[countThemes];

        assetLoadedCallBack = callBack;

        // SceneID is 1-based and must be 1 to 4, since it indexes sceneMapNum and SceneLoopTime at
        // SceneID - 1.
        startThemeId = GroundManager.instance.mapRandom.SceneID;

        SceneId = startThemeId;

        // Started by name; the callback fires only at the end of the coroutine, after the coin
        // pool is built.
        StartCoroutine("LoadSceneAsset", startThemeId);

        SceneLoopTime[startThemeId - 1] = 1;
    }

    #region 加载资源

    /// <summary>
    /// Tops up theme 1's existing pools to two instances per map (one for map 5), skipping maps
    /// with no dictionary entry, then loads tutorial roads and reports completion. Example: if
    /// Road_1_2 holds one instance, one more is made; if it holds none, two are.
    /// </summary>
    private IEnumerator LoadPartofSceneAsset()
    {
        int len = sceneMapNum[0];
        for (int mapId = 1; mapId <= len; mapId++)
        {

            if (dicArrys[0].TryGetValue("Road_1_" + mapId, out tmpList))
            {
                if (tmpList.Count == 0)
                {
                    GameObject prefab = Resources.Load("Scene1/Road_1_" + mapId, typeof(GameObject)) as GameObject;
                    addObject(Instantiate(prefab) as GameObject);

                    if (mapId != 5)
                    {
                        addObject(Instantiate(prefab) as GameObject);
                    }
                }
                else if (tmpList.Count == 1 && mapId != 5)
                {
                    GameObject prefab = Resources.Load("Scene1/Road_1_" + mapId, typeof(GameObject)) as GameObject;
                    addObject(Instantiate(prefab) as GameObject);
                }
            }

            loadedAssetPercent += 0.9f / len;

            yield return new WaitForSeconds(0.1f);

        }

        if (RowingControl.instance.tutorialManager.isTutorial)
        {

            // Tutorial roads stay outside the pools, inactive and in order, for GetTutorialRoad to
            // hand out.
            TutorialRoads = new GameObject[tutorialRoadsNum];

            for (int roadId = 1; roadId <= tutorialRoadsNum; roadId++)
            {
                GameObject prefab = Resources.Load("Tutorial/Tutorial_" + roadId, typeof(GameObject)) as GameObject;

                GameObject obj = Instantiate(prefab) as GameObject;

                TutorialRoads[roadId - 1] = obj;

                obj.SetActive(false);

                yield return 1;

                loadedAssetPercent += 0.1f / tutorialRoadsNum;
            }
        }

        loadedAssetPercent = 1.0f;

        assetLoadedCallBack();
    }

    public int startThemeId = 1;

    public int SceneId = 1;

    private int id = -1;

    /// <summary>
    /// First load of one theme: two instances per map, tutorial roads in tutorial mode, then the
    /// coin pool, with yields so progress can advance between steps. Theme 1 map 5 gets one
    /// instance, or none when QualityManager.isLow, so theme 1 yields 9 roads (8 on low quality)
    /// and theme 2 yields 10.
    /// </summary>
    private IEnumerator LoadSceneAsset(int sceneId)
    {

        Debug.Log("StartCoroutine LoadSceneAsset");

        int len = sceneMapNum[sceneId - 1];
        for (int mapId = 1; mapId <= len; mapId++)
        {

            if (sceneId == 1 && mapId == 5 && QualityManager.isLow)
            {
            }
            else
            {
                GameObject prefab = Resources.Load("Scene" + sceneId + "/Road_" + sceneId + "_" + mapId, typeof(GameObject)) as GameObject;

                GameObject obj = Instantiate(prefab) as GameObject;
                addObject(obj);

                if (!(sceneId == 1 && mapId == 5))
                {
                    addObject(Instantiate(prefab) as GameObject);
                }
            }

            // Each map adds 0.9 / len; with len 5 that is 0.18 per map, so from a start of 0 the
            // value is about 0.9 after the loop.
            loadedAssetPercent += 0.9f / len;

            yield return new WaitForSeconds(0.1f);

        }

        loadedAssetPercent = 0.9f;

        if (RowingControl.instance.tutorialManager.isTutorial)
        {

            TutorialRoads = new GameObject[tutorialRoadsNum];

            for (int roadId = 1; roadId <= tutorialRoadsNum; roadId++)
            {
                GameObject prefab = Resources.Load("Tutorial/Tutorial_" + roadId, typeof(GameObject)) as GameObject;

                GameObject obj = Instantiate(prefab) as GameObject;

                TutorialRoads[roadId - 1] = obj;

                obj.SetActive(false);

                yield return 1;
            }
        }

        loadedAssetPercent = 0.9f;

        // CoinsTR must exist before PutbackCoin runs, because PutbackCoin stores nothing while it
        // is null.
        CoinsTR = new GameObject("Coins");
        CoinsTR.transform.parent = transform;
        coinList = new List<GameObject>();
        for (int i = 0; i < MaxCoinNum; i++)
        {
            GameObject coin = Instantiate(GoldPrefab, initLocation, Quaternion.identity) as GameObject;

            PutbackCoin(coin);

            // Yields at i = 0, 10, ..., 190, spreading the 200 coins over 20 frames.
            if (i % 10 == 0)
            {
                yield return 1;
            }
        }

        // The callback runs before assetLoaded is set and before unused assets are unloaded.
        assetLoadedCallBack();

        assetLoaded = true;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Ignored while a swap runs or when the theme is unchanged; isLoading turns true before the
    /// coroutine's first yield, so a second call in the same frame is ignored too. SceneId keeps
    /// the old theme until OnSceneMapLoaded.
    /// </summary>
    public void LoadNewGround(int sceneId)
    {
        Debug.Log("LoadNewGround:" + SceneId + "->" + sceneId);
        if (!isLoading && SceneId != sceneId)
        {
            RemoveAndLoadSceneMap(SceneId, sceneId);

            SceneLoopTime[sceneId - 1]++;
        }
    }

    /// <summary>
    /// Parks an instance at initLocation and files it under its road name. Example: Road_2_3(Clone)
    /// becomes Road_2_3, is parented under child Map2 and is added to dicArrys[1] under Road_2_3.
    /// Names starting with Tutorial are destroyed, and names without an underscore are only moved.
    /// The second name part must parse as an int from 1 to 4, or int.Parse or the array index
    /// throws.
    /// </summary>
    public void addObject(GameObject _obj)
    {
        _obj.transform.position = initLocation;

        if (_obj.name.IndexOf("Tutorial") == 0)
        {
            //清除第2个及以上的教学路书
            Destroy(_obj);
            return;
        }

        // IndexOf > 0 strips the suffix only when the parenthesis is not the first character.
        if (_obj.name.IndexOf("(") > 0)
        {
            _obj.name = _obj.name.Substring(0, _obj.name.IndexOf("("));
        }

        string roadName = _obj.name;

        string[] nameParts = roadName.Split('_');

        if (nameParts.Length == 1)
        {
            return;
        }

        int tehmeId = int.Parse(nameParts[1]);

        Transform EnvRT = trans.FindChild("Map" + tehmeId);
        if (EnvRT == null)
        {
            EnvRT = new GameObject("Map" + tehmeId).transform;
            EnvRT.parent = trans;
        }

        _obj.transform.parent = EnvRT;

        // One instance is never listed twice under a key; a repeat is only logged.
        if (dicArrys[tehmeId - 1].TryGetValue(roadName, out tmpList))
        {
            if (tmpList.Contains(_obj))
            {
                print(_obj + "already exist");
            }
            else
            {
                tmpList.Add(_obj);
            }
        }
        else
        {
            tmpList = new List<GameObject>();

            tmpList.Add(_obj);

            dicArrys[tehmeId - 1].Add(roadName, tmpList);
        }
    }

    /// <summary>
    /// Returns an instance for a road name, trying in order the theme's pool, then a prefab of the
    /// same name in LoadingRoadList, RainbowRoadList and BossRoadList, and finally Resources under
    /// Scene&lt;theme&gt;/&lt;name&gt;. A pooled instance leaves its list here; only addObject
    /// files one back.
    /// </summary>
    public GameObject getObject(string _tag)
    {

        GameObject obj;

        string[] tagParts = _tag.Split('_');

        // The tag needs a numeric second part; Road_3_2 gives theme 3 and dictionary index 2.
        int themeId = int.Parse(tagParts[1]);

        if (dicArrys[themeId - 1].TryGetValue(_tag, out tmpList) && tmpList.Count > 0)
        {
            obj = tmpList[0];
            tmpList.RemoveAt(0);

            // Detached from its Map<theme> parent before it is handed out.
            obj.transform.parent = null;
            return obj;
        }

        int len = LoadingRoadList.Length;
        for (int i = 0; i < len; i++)
        {
            if (LoadingRoadList[i] != null && LoadingRoadList[i].name == _tag)
            {
                obj = Instantiate(LoadingRoadList[i], initLocation, Quaternion.identity) as GameObject;
                return obj;
            }
        }


        len = RainbowRoadList.Length;

        for (int i = 0; i < len; i++)
        {
            if (RainbowRoadList[i].name == _tag)
            {
                obj = Instantiate(RainbowRoadList[i], initLocation, Quaternion.identity) as GameObject;
                return obj;
            }
        }

        len = BossRoadList.Length;

        for (int i = 0; i < len; i++)
        {
            if (BossRoadList[i] != null && BossRoadList[i].name == _tag)
            {
                obj = Instantiate(BossRoadList[i], initLocation, Quaternion.identity) as GameObject;
                return obj;
            }
        }

        GameObject prefab = Resources.Load("Scene" + themeId + "/" + _tag, typeof(GameObject)) as GameObject;

        obj = Instantiate(prefab) as GameObject;

        Debug.LogWarning("Instantiate Scene" + themeId + "/" + _tag);

        // Naming it with the bare tag lets addObject file it under the same key without stripping
        // a clone suffix.
        obj.name = _tag;

        Resources.UnloadUnusedAssets();

        if (obj != null)
        {
            return obj;
        }

        return null;
    }

    #endregion

    #region  Get路

    //0boss路
    //3彩虹路

    public int GetNextMapId(int theme)
    {
        // Integer Random.Range excludes its upper bound, so the result runs from 1 to
        // sceneMapNum[theme - 1]; theme 3 gives 1 to 4.
        print("GetNextMapId:" + theme);

        //总数
        return Random.Range(1, GetMaxSubID(theme) + 1);
    }

    /// <summary>
    /// GetRoad(2, 3) asks getObject for Road_2_3.
    /// </summary>
    public GameObject GetRoad(int themeId, int id = 1)
    {
        return getObject("Road_" + themeId + "_" + id);
    }

    private int GetMaxSubID(int themeId)
    {
        return sceneMapNum[themeId - 1];
    }

    public GameObject GetLoadingRoad(int themeId)
    {
        Debug.Log("GetLoadingRoad:" + themeId);

        // LoadingRoadList is indexed by SceneId - 1; the themeId argument appears only in the log
        // line.
        return getObject(LoadingRoadList[SceneId - 1].name);
    }

    public GameObject GetRainbowRoad()
    {
        // Index 0 or 1, so RainbowRoadList needs at least two entries.
        int rainbowIndex = Random.Range(0, 2);

        return getObject(RainbowRoadList[rainbowIndex].name);
    }

    public GameObject GetBossRoad()
    {
        // The boss road follows SceneId - 1, like the loading road.
        return getObject(BossRoadList[SceneId - 1].name);
    }

    public int tutorialId = 0;

    /// <summary>
    /// Hands out the tutorial roads in order and activates each one; once all three are out, later
    /// calls return the first one again. It requires TutorialRoads from a load in tutorial mode.
    /// </summary>
    public GameObject GetTutorialRoad()
    {
        GameObject obj = TutorialRoads[0];

        if (tutorialId < TutorialRoads.Length)
        {
            obj = TutorialRoads[tutorialId++];
        }

        obj.SetActive(true);
        return obj;
    }
    /// <summary>
    /// Must equal the TutorialRoads length for IsTutorialEnd to agree with GetTutorialRoad.
    /// </summary>
    int tutorialRoadsNum = 3;
    public bool IsTutorialEnd()
    {
        return (tutorialId >= tutorialRoadsNum);
    }

    /// <summary>
    /// True from the start of RemoveAndLoadMapAsset until OnSceneMapLoaded.
    /// </summary>
    public bool isLoading;

    /// <summary>
    /// Only stores the pair and the callback in fields that the coroutine reads, and does not check
    /// isLoading itself.
    /// </summary>
    public void RemoveAndLoadSceneMap(int _pre, int _next, OnAssetLoaded callBack = null)
    {
        removeAndLoadCallback = callBack;
        preThemeId = _pre;
        nextThemeId = _next;
        StartCoroutine("RemoveAndLoadMapAsset");
    }

    private int preThemeId;

    private int nextThemeId;

    /// <summary>
    /// Map count per theme at index theme - 1; it bounds each load loop and GetNextMapId.
    /// </summary>
    public int[] sceneMapNum = { 5, 5, 4, 4 };

    public OnAssetLoaded removeAndLoadCallback;

    /// <summary>
    /// Swaps themes in stages. It destroys the old theme's pooled roads one every 0.1 s, then the
    /// pooled rainbow roads in dicArrys[3] and boss roads in dicArrys[0] one per frame. It then
    /// removes the loading roads of themes 1 to 3 except the current one and clears those
    /// dictionaries. Finally it loads the next theme's maps and hands off to SpawnManager.
    /// </summary>
    private IEnumerator RemoveAndLoadMapAsset()
    {
        isLoading = true;

        Dictionary<string, List<GameObject>> objDic = dicArrys[preThemeId - 1];

        List<GameObject> objList;

        for (int roadId = 1; roadId <= sceneMapNum[preThemeId - 1]; roadId++)
        {
            if (objDic.TryGetValue("Road_" + preThemeId + "_" + roadId, out objList))
            {
                while (objList.Count > 0)
                {
                    GameObject obj = objList[0];
                    objList.RemoveAt(0);
                    Destroy(obj);
                    obj = null;
                    yield return new WaitForSeconds(0.1f);
                }
                objList = null;
            }
        }

        System.GC.Collect();

        objDic = dicArrys[3];

        for (int i = 0; i < RainbowRoadList.Length; i++)
        {
            if (objDic.TryGetValue(RainbowRoadList[i].name, out objList))
            {
                while (objList.Count > 0)
                {
                    GameObject obj = objList[0];
                    objList.RemoveAt(0);
                    Destroy(obj);
                    obj = null;
                    yield return 1;
                }
                objList = null;
            }
        }

        objDic = dicArrys[0];

        for (int i = 0; i < BossRoadList.Length; i++)
        {
            if (objDic.TryGetValue(BossRoadList[i].name, out objList))
            {

                while (objList.Count > 0)
                {
                    GameObject obj = objList[0];
                    objList.RemoveAt(0);
                    Destroy(obj);
                    obj = null;
                    yield return 1;
                }
            }
            objList = null;
        }

        // SceneId has not changed yet, so it still names the current theme, and that theme's
        // dictionary is skipped in this loop.
        for (int i = 0; i < 3; i++)
        {
            objDic = dicArrys[i];
            if (i != (SceneId - 1))
            {
                if (objDic.TryGetValue(LoadingRoadList[i].name, out objList))
                {

                    while (objList.Count > 0)
                    {
                        GameObject obj = objList[0];
                        objList.RemoveAt(0);
                        Destroy(obj);
                        obj = null;
                        yield return 1;
                    }
                }
                objList = null;

                objDic.Clear();
            }

        }

        System.GC.Collect();

        // Unlike the first load, every map here gets two instances, theme 1 map 5 included; theme
        // 3 gives 8 instances with 0.2 s waits between them.
        for (int roadIdx = 1; roadIdx <= sceneMapNum[nextThemeId - 1]; roadIdx++)
        {
            GameObject prefab = Resources.Load("scene" + nextThemeId + "/Road_" + nextThemeId + "_" + roadIdx, typeof(GameObject)) as GameObject;

            addObject(Instantiate(prefab) as GameObject);

            yield return new WaitForSeconds(0.2f);

            addObject(Instantiate(prefab) as GameObject);

            yield return new WaitForSeconds(0.2f);

            loadedAssetPercent += 0.9f / sceneMapNum[nextThemeId - 1];
        }

        // isLoading stays true until SpawnManager calls OnSceneMapLoaded.
        SpawnManager.instance.LoadSceneObject(nextThemeId, OnSceneMapLoaded);

    }

    /// <summary>
    /// Commits the swap: SceneId and the map randomizer move to the new theme with SceneMapId reset
    /// to 0, then isLoading clears and the optional callback runs.
    /// </summary>
    private void OnSceneMapLoaded()
    {
        Resources.UnloadUnusedAssets();

        SceneId = nextThemeId;

        Debug.Log("OnSceneMapLoaded SceneId:" + SceneId);

        GroundManager.instance.mapRandom.SceneID = SceneId;

        GroundManager.instance.mapRandom.SceneMapId = 0;

        isLoading = false;

        if (removeAndLoadCallback != null)
        {
            removeAndLoadCallback();
        }
    }

    #endregion


    #region 金币

    /// <summary>
    /// Pool size built at load time; GetCoin instantiates extra coins once the pool is empty.
    /// </summary>
    static int MaxCoinNum = 200;

    public GameObject GoldPrefab;

    private List<GameObject> coinList;

    private GameObject CoinsTR;

    /// <summary>
    /// Holds only the coin most recently returned by GetCoin.
    /// </summary>
    private GameObject coinObj;

    public GameObject TresureBoxPrefab;

    public GameObject BingGanHePrefab;

    public GameObject HanBaoPrefab;

    public GameObject XueGaoPrefab;

    /// <summary>
    /// Builds the same 200-coin pool as the end of LoadSceneAsset, but one coin per frame.
    /// </summary>
    IEnumerator InitCoin()
    {
        CoinsTR = new GameObject("Coins");
        CoinsTR.transform.parent = transform;
        coinList = new List<GameObject>();
        for (int i = 0; i < MaxCoinNum; i++)
        {
            GameObject coin = Instantiate(GoldPrefab, initLocation, Quaternion.identity) as GameObject;

            PutbackCoin(coin);
            Debug.Log("Instantiate coin");
            yield return 1;
        }

        yield return 1;
    }

    /// <summary>
    /// Deactivates, renames, parks and reparents a coin, then appends it to the pool.
    /// </summary>
    public void PutbackCoin(GameObject coin)
    {
        if (CoinsTR != null)
        {
            coin.name = "coin";
            coin.SetActive(false);
            coin.transform.position = initLocation;
            coin.transform.parent = CoinsTR.transform;

            coinList.Add(coin);
        }
    }

    /// <summary>
    /// Takes the oldest pooled coin, which is still inactive and at initLocation; when the pool is
    /// empty it makes a new instance that keeps the prefab's name and active state.
    /// </summary>
    public GameObject GetCoin()
    {
        if (coinList.Count > 0)
        {
            coinObj = coinList[0];

            coinList.RemoveAt(0);
        }
        else
        {
            Debug.Log("Instantiate coin");
            coinObj = Instantiate(GoldPrefab) as GameObject;
        }

        return coinObj;
    }

    /// <summary>
    /// These pickups are instantiated fresh on each call and are not pooled.
    /// </summary>
    public GameObject GetTresureBox()
    {
        return Instantiate(TresureBoxPrefab) as GameObject;
    }

    public GameObject GetBingGanHe()
    {
        return Instantiate(BingGanHePrefab) as GameObject;

    }

    public GameObject GetHanBao()
    {
        return Instantiate(HanBaoPrefab) as GameObject;
    }

    public GameObject GetXueGao()
    {
        return Instantiate(XueGaoPrefab) as GameObject;
    }
    #endregion
}

/// <summary>
/// Finds its Start, End and, when transitionType is above 0, End2 child transforms in Awake, so
/// transitionType must be set before Awake for End2 to be found.
/// </summary>
public class MapNode : MonoBehaviour
{
    public Transform StartPoint;
    public Transform EndPoint;
    public Transform EndPoint2;

    void Awake()
    {
        StartPoint = transform.FindChild("Start");
        EndPoint = transform.FindChild("End");

        if (transitionType > 0)
        {
            EndPoint2 = transform.FindChild("End2");
        }
    }

    public int ThemeID;

    public int ID;

    public int transitionType;

    public bool isCurve;

    /// <summary>
    /// Turns on StartPoint's collider when it has one.
    /// </summary>
    private void EnableStartPoint()
    {
        if (StartPoint.collider != null)
        {
            StartPoint.collider.enabled = true;
        }
    }
}
