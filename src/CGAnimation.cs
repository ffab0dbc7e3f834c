/*
 * Runs the opening cutscene. StartCG spawns a copy of the player and a jumping shark copy and
 * schedules camera cuts at 6 and 7 seconds. The first cut slows time briefly, removes the player
 * copy and starts the game by releasing the suspended character scripts. The second cut starts the
 * enemy approach; from 10 seconds on, Update eases camera 2 toward the main camera position.
 * Pressing E calls OverCG, which jumps straight to the end state and disables this component.
 */
using UnityEngine;
using System.Collections;

public class CGAnimation : MonoBehaviour {
	public ShipsControl shipsControl;//船的控制脚本
	public RowingBoatControl  rowing_BoatControl;//赛艇的控制脚本
	public RowingControl rowing_Control;//赛艇单元与地图单元的控制脚本
	public Transform Boat;
	public GameObject Player;//主角模型， 用于镜头转动
	public GameObject PlayerProp;//主角的一个副本，用于镜头拉远
	public GameObject EnemyTemp;//鲨鱼跳动
	public GameObject EnemyTempPos;//鲨鱼跳动初始位置
	public GameObject EnemyMian;//鲨鱼主模型
	public float time; //计时器
	public RoadLine FirstPlace_RoadLine;//检开始测场景跌落
	private bool CGover; //判断是否跳过游戏
	private bool checkShark;
	private Vector3 TargetPos;
	private Vector3 normalDirection;
	private float dis;
	private Quaternion RotTemp;
	[System.Serializable] //脚本集合
	public class allScriptState{
		public Healthy healthy;
		public HumansAnims[] humansAnims;//主角所有动画
		public EnemyFollow enemyFollow;
		public CameraFollowSc  cameraFollow;	
	}
	public allScriptState AllScriptState;//主角的所有脚本状态(执行到CG时被挂起)
	public int ScenePoint;
	public Camera[] Cameras;//摄像机数组
	public Transform MianCameraPos;//获取主镜头位置
	public Transform SkyBoxCamera;//天空盒子摄像机

    private float speed_Move = 15f; //船原始速度
    public float MinDis = 1f;

	public void StartCG () {

		//获取船
		checkShark = true;
		shipsControl.Init();
		Player = shipsControl.Player;
		PlayerProp = (GameObject)Instantiate (PlayerProp, Player.transform.position, Player.transform.rotation);
		EnemyTemp = (GameObject)Instantiate (EnemyTemp, EnemyTempPos.transform.position, EnemyTempPos.transform.rotation);
		if(PlayerProp){
			PlayerProp.transform.parent = Player.transform;
		}
		// Both waits count from the moment StartCG is called, so the cuts come one second apart.
		StartCoroutine(cameraOpen(6f,1));
		StartCoroutine(cameraOpen(7f,2));
		//获取相关脚本
		AllScriptState.humansAnims = new HumansAnims[3];
		if(AllScriptState.healthy){
			AllScriptState.humansAnims[0] = AllScriptState.healthy.Anim_01;
			AllScriptState.humansAnims[1] = AllScriptState.healthy.Anim_02;
			AllScriptState.humansAnims[2] = AllScriptState.healthy.Anim_03;
		}
        speed_Move = rowing_BoatControl.Speed_Move;
	}
	
	void CheckSharkAnim () {
		// The sound plays once, when the shark's Start clip reaches 80 percent; clearing
		// checkShark stops repeats.
		if(checkShark && EnemyTemp.animation.IsPlaying("Start") && EnemyTemp.animation["Start"].normalizedTime >= 0.8f){
			checkShark = false;
			if(MusicManager.instance != null){
				MusicManager.instance.PlaySharkOutoffWater();
			}
		}
	}
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		CheckSharkAnim();
		if (!CGover) {
			CameraAnim ();
		}
		//按下E键之后跳过CG
		if (Input.GetKeyDown (KeyCode.E)) {
			this.OverCG();
		}
	}

	IEnumerator cameraOpen(float t,int id)
	{
		//等待t秒后切镜头
		yield return new WaitForSeconds(t);
		//关闭其他摄像机
		for(int i = 0;i < Cameras.Length;i++){
			Cameras[i].enabled = false;
		}
        
        Cameras[id].enabled = true;
        
		if(id == 1)
		{
			//添加主角镜头
			yield return new WaitForSeconds(0.2f);
			Time.timeScale = 0.2f;
			yield return new WaitForSeconds(0.4f);
			Time.timeScale = 1f;
			
			//删除主角副本
			if(PlayerProp.gameObject != null){
				Destroy(PlayerProp.gameObject);
			}
			
			//开始游戏
			BejinGame();
		}
		if(id == 2){
			//鲨鱼跳入水中
			CameraFollowSc.self.StartCoroutine("EnemyClose");
			yield return new WaitForSeconds(3f);
		}

		//设置天空盒子旋转
		if(SkyBoxCamera){
			SkyBoxSet();
		}
	}

	void CameraAnim()
	{
		//设置摄像机的位置
		if (Cameras[2].enabled && time >= 10) { 
			// The lerp factor grows with time past 10: at 10.5 seconds and a 0.02 frame it is
			// 0.04, so the camera closes in faster each frame.
			Cameras[2].transform.position = Vector3.Lerp(Cameras[2].transform.position,MianCameraPos.position,Time.deltaTime*(time-10)*4);

		}
	}

	void SkyBoxSet(){
		for(int i = 0;i < Cameras.Length;i++){
			if(Cameras[i].enabled && SkyBoxCamera){
				// Parenting with zero local offset makes the skybox camera copy the active
				// camera's view.
				SkyBoxCamera.parent = Cameras[i].transform;
				SkyBoxCamera.localPosition = Vector3.zero;
				SkyBoxCamera.localRotation = Quaternion.identity;
			}
		}
	}

	void BejinGame()
	{
		//角色挂起的脚本重启
		foreach(HumansAnims humansAn in AllScriptState.humansAnims){
			if (humansAn != null) {
				// Switching the state to Game resumes the character scripts held during the
				// cutscene.
				humansAn.HumansState = humansState.Game;
			}
		}
		AllScriptState.enemyFollow.EnemyState = humansState.Game;

		//敌人模型刷新
		Destroy(EnemyTemp,1f);
		RowingControl.instance.StartGame();
	}

	//播放动画进入结束镜头状态
	public void OverCG(){
	    time = 8;
		  
        Time.timeScale = 1;
        // After the camera-1 cut the game has already started, so it is not started again.
        if (Master.gameState == GameState.Start)
        {
            BejinGame();
        }
        // Cancels any pending camera cuts so the camera setup below stays in place.
        StopAllCoroutines();
        Cameras[0].enabled = false;
        Cameras[1].enabled = false;
        Cameras [2].enabled = true;//关闭所有镜头，把时间慢慢调到1
        if (PlayerProp != null)
        {
            Destroy(PlayerProp.gameObject);//删除主角副本
        }
        System.GC.Collect();
        if (SkyBoxCamera)
        {
            SkyBoxSet();
        }
        // Disabling the component stops Update, so the shark check, the E key and the camera
        // easing all end.
        this.enabled = false;
        Debug.Log("跳过CG");
    }
 }
