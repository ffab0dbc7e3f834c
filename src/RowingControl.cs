/*
 * Runs one rowing session: asset loading, the intro CG, the start of the run, and death, revival
 * and game over. Start loads assets through AssetManager. Its callback initialises SpawnManager,
 * whose own callback sets up the ground, starts the CG, and shows the skip panel outside the
 * tutorial. StartGame then sets the running state and initialises the per-run managers. Once IfDie
 * is set, Update counts time and after 1.5 s chooses between a free revival, the game-over panel
 * and the revival panel.
 */
using UnityEngine;

public class RowingControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so the most recently awoken instance is the one reachable from other
    /// code.
    /// </summary>
    public static RowingControl instance;
    public RowingBoatControl rowingBoatControl;
    public GroundManager groundManger;
    public PlayerFlags playerFlags; //玩家状态
    public BossManager bossManager;
    public AssetManager assetManager;
    public PowerupManager powerUpManager;
    public TutorialManager tutorialManager;
    public SpawnManager spawnManager;
    public CGAnimation cgAnimation;


    public Healthy healthy;
    public bool IfDie;
    /// <summary>
    /// Seconds since IfDie became true. Only Resurrection resets it.
    /// </summary>
    private float DieTime;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        Master.gameState = GameState.Start;
        tutorialManager.Initialize(); //初始化教学管理器
        assetManager = AssetManager.instance;
        assetManager.LoadAsset(new OnAssetLoaded(OnRoadLoaded));
    }

    void OnRoadLoaded()
    {
        spawnManager.Initialize(new SpawnManager.LoadSceneAssetCallback(this.OnAssetLoaded));        
    }

    void OnAssetLoaded()
    {
        Debug.Log("OnAssetLoaded");
        groundManger.Initialize(tutorialManager.isTutorial);
        cgAnimation.StartCG();

        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayStartBGM(false);
        }

        if (LTUIManager.instance != null)
        {
            LTUIManager.instance.HidePanel("LoadGameScenePanel", false);
            if (!tutorialManager.isTutorial)
            {
                LTUIManager.instance.ShowPanel("SkipCGPanel", 0);
            }
        }


        DevieceLogManager.instance.sendStepLog(6);
    }

    public void StartGame()
    {
        Master.gameState = GameState.Running;
        playerFlags.Init();
        // Tutorial runs do not count toward PlayGameNum and skip the random missions.
        if (!tutorialManager.isTutorial)
        {
            //统计玩家开启游戏的次数
            playerFlags.PlayGameNum++;
        }
        //引导阶段不初始化随机任务
        if (!tutorialManager.isTutorial)
        {            
            RandomMissionManager.instance.Initialize(); //初始化随机任务管理器
        }
        bossManager.Init();
        powerUpManager.Initialize();
        ItemDropMgr.LevelInit();

        // 开始音效
        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayBGM1();
        }

        if (LTUIManager.instance != null)
        {
            LTUIManager.instance.HidePanel("SkipCGPanel", false);
            LTUIManager.instance.ShowPanel("GameRunPanel", 0);
            if (tutorialManager.isTutorial)
            {
                LTUIManager.instance.ShowPanel("TutorialPanel", 0);
            }

        }
    }

    // Update is called once per frame
    void Update() {
        IfDeath(IfDie);
    }

    //判断角色是否死亡
    void IfDeath(bool isDead)
    {
        if (isDead)
        {
            DieTime += Time.deltaTime;
            // The pause check stops GameOver from repeating every frame once it has paused the
            // game. A free revival instead resets the timer through Resurrection.
            if (DieTime > 1.5f && Master.gameState !=GameState.Pause)
            {
                GameOver();
                           
                if (Input.GetKey(KeyCode.R))
                {
                    Resurrection();
                    Debug.Log("复活!!");
                }
            } 
        }
    }

    //复活
    [ContextMenu("Resurrection")]
    public void Resurrection()
    {
        playerFlags.resurectCount++;
        healthy.gameObject.SetActiveRecursively(true);
        healthy.Resurrection();
        IfDie = false; DieTime = 0f;
        Master.gameState = GameState.Running;

        //复活音效
        MusicManager.instance.PlayResurrect();
    }
	
    //玩家游戏结束
    void GameOver()
    {
        // A free revival granted by RoleManager for the current count takes priority. From 30
        // revivals on, the game ends without offering another revival.
        if (RoleManager.instance.PlayerResurrectAdd(playerFlags.resurectCount))
        {
            LTUIManager.instance.showAlertTip("动感小新免费复活一次！");
            Resurrection();
        }else if (playerFlags.resurectCount >= 30)
        {
            Master.gameState = GameState.Pause;
            LTUIManager.instance.HidePanel("GameRunPanel", false);
            LTUIManager.instance.ShowPanel("GameOverPanel", 0);
        }
        else
        {
            Master.gameState = GameState.Pause;
            if(LTUIManager.instance!=null)
            {
                LTUIManager.instance.ShowPanel("ResurrectPanel", 0);
            }
        }
    }

    public string GetPlayerRunTime()
    {
        Debug.Log("rowing_BoatControl.RunTime:"+playerFlags.runTime);
        // Example: runTime 3725.8 floors to 3725 s, which gives 1 h, 2 min and 5 s, shown as
        // 01:02:05.
        int seconds = Mathf.FloorToInt(playerFlags.runTime);
        int hours = seconds / 3600;
        int minute = (seconds % 3600) / 60;
        int second = seconds % 60;


        return string.Format("{0:d2}:{1:d2}:{2:d2}", hours, minute, second);
    }

    public int GetPlayerRunScore()
    {
        // The fractional part is dropped, so a score of 99.9 reports 99.
        return Mathf.FloorToInt(playerFlags.runScore);
    }
}
