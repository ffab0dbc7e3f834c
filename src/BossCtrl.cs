/*
 * Runs a boss as a state machine. It stays inactive until the player's boat comes within
 * ActiveDistance. Once active it moves at the boat's speed and throws bomb-and-coin lane patterns
 * on a cooldown that shrinks after each throw. After Duration seconds it cleans up once, ends the
 * boss road, and then keeps moving at double boat speed. Spawned coins are kept in coinList so
 * cleanup can remove them, and the boss goes back to the spawn pool three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossCtrl : MonoBehaviour {
	
	enum BossState{
		InActive,
		Active,
		Exit,
		Die,
		None
	}

	public float ActiveDistance = 60f;
	
	public GameObject bomb;
	public GameObject gold;
	
	//新技能参数
	public float MaxCD = 2f;
	public float MinCD = 0.8f;
	public float RecoverSpeed = 0.05f;
	public float Duration = 20;
	
	private float upTime;
	private float skillTime;
	private float skillCD = 2f;
	
	/// <summary>
	/// Lane pattern that flips after each throw; from {0, 1, 0} the first throw sees {1, 0, 1}, a
	/// count of two.
	/// </summary>
	private int[] roadObs = {0, 1, 0};
	private bool roadObsFlag = true;
	
	private BossState state;
	
	//缓存对象
	private RowingBoatControl rowingBoatControl;
	private MoveAlongRoad moveCtrl;
	private List<GameObject> coinList;
	
	// Use this for initialization
	void Start () {
		state = BossState.InActive;
		
		moveCtrl = GetComponent<MoveAlongRoad>();
		rowingBoatControl = RowingControl.instance.rowingBoatControl;
		
		coinList = new List<GameObject>();

		skillCD = MaxCD;
	}
	
	private void Active()
	{
		state = BossState.Active;
	}
	
	// Update is called once per frame
	void Update () {
		if(Master.gameState != GameState.Running)
			return;
		
		switch(state){
		case BossState.InActive:
			CheckActive();
		break;
		case BossState.Active:
			upTime += Time.deltaTime;
			
			skillTime += Time.deltaTime;
			// Subtracting the cooldown keeps leftover time; with MaxCD 2, MinCD 0.8 and
			// RecoverSpeed 0.05, the cooldown bottoms out after 24 throws.
			if(skillTime >= skillCD){
				ThrowBomb();
				skillTime -= skillCD;
				
				skillCD -= RecoverSpeed;
				skillCD = Mathf.Clamp(skillCD,MinCD,MaxCD);
			}
			if(upTime > Duration){
				state = BossState.Die;
			}
			
			moveCtrl.Move(rowingBoatControl.GetBoatSpeed());
		break;
		case BossState.Die:
			// Switching to Exit first makes the cleanup below run in one frame only.
			state = BossState.Exit;
			DestroyBoss();
			BossManager.instance.EndBossRoad();
			RowingControl.instance.playerFlags.beatBossCount += 1;
		break;
		case BossState.Exit:
			moveCtrl.Move(rowingBoatControl.GetBoatSpeed()*2f);
		break;
		}
	}
	
	private void changeRoadObs()
	{
		roadObsFlag = !roadObsFlag;
		for(int i = 0;i < roadObs.Length;i++){
			roadObs[i] = roadObs[i] == 1?0:1;
		}
	}
	
	private void createBomb(int id)
	{
		GameObject bombObj = (GameObject)Instantiate(bomb);
		
		// Lanes are ids -1, 0 and 1, three units apart along the boss's right; id 1 places the
		// bomb 3 units right and 0.5 up.
		bombObj.transform.position = base.transform.position + (3*id) * base.transform.right.normalized + Vector3.up*0.5f;
	}
	
	private void ThrowBomb()
	{	
		// For the first 7 seconds one bomb goes in the lane mirrored from the player's PathId and
		// coins fill the others. After that, a count of two or more puts a bomb in the centre, and
		// a count of one puts a coin in the centre between two bombs.
		if(upTime > 7)
		{
			int count = 0;
			for(int i = 0;i < roadObs.Length;i++){
				if(roadObs[i] == 1) count ++;
			}
			
			if(count > 1){
				//产生3个路径的水雷
				createBomb(0);
				
				int changeLaneId = Random.Range(0, 2);
				if(changeLaneId == 0)
				{
					CreateCoin(-1);
					CreateCoin(1);
				}
				else{
					int leftRight = Random.Range(0, 2);
					if(leftRight == 0){
						CreateCoin(-1);
						createBomb(1);
					}
					else{
						createBomb(-1);
						CreateCoin(1);
					}
				}
			}
			else if(count == 1){
				CreateCoin(0);
				createBomb(-1);
				createBomb(1);
			}
	
		}
		else{
			GameObject bombObj = (GameObject)Instantiate(bomb);
			//水雷
			int bombId = -RowingControl.instance.rowingBoatControl.PathId; //方向相反
			bombObj.transform.position = base.transform.position + (3 * bombId) * base.transform.right.normalized;
			
			int coinId1 = Random.Range(-1, 2);
			// Random.Range(-1, 2) returns -1, 0 or 1, so this re-rolls until the coin avoids the
			// bomb lane; for example, PathId 1 puts the bomb in lane -1.
			while(coinId1 == bombId){
				coinId1 = Random.Range(-1, 2);
			}
			CreateCoin(coinId1);
			
			// Starts at lane 1 and is re-rolled only if that lane is already taken.
			int coinId2 = 1;
			while(coinId2 == bombId || coinId2 == coinId1){
				coinId2 = Random.Range(-1, 2);
			}
			
			CreateCoin(coinId2);
			
		}
		
		changeRoadObs();
	}

	private void CheckActive()
	{
		//计算直线距离
		if(Vector3.Distance(rowingBoatControl.transform.position,base.transform.position) < ActiveDistance){
			state = BossState.Active;
			moveCtrl.Init();
			MusicManager.instance.PlayAlert();
		}
	}
	
	private void CreateCoin(int posId)
	{
		GameObject coinObj = null;
		
		// One chance in five of taking a pooled item from one of three AssetManager getters;
		// otherwise a gold coin is instantiated, tilted -90 degrees on x and sent Init.
		if(Random.Range(0,5) == 0)
		{
			int type = Random.Range(0, 3);
			if(type == 0){
				coinObj = AssetManager.instance.GetBingGanHe();
			}
			else if(type == 1){
				coinObj = AssetManager.instance.GetHanBao();
			}
			else if(type == 2){
				coinObj = AssetManager.instance.GetXueGao();
			}
			
			coinObj.transform.position = base.transform.position + (posId*3) * base.transform.right.normalized;
		}
		else
		{
			coinObj = (GameObject)Instantiate(gold);
			coinObj.transform.position = base.transform.position + (posId*3) * base.transform.right.normalized;
			coinObj.transform.rotation = Quaternion.Euler(-90, 0, 0);
			
			coinObj.SendMessage("Init");
		}
		
		coinList.Add(coinObj);
	}
	
	private void DestroyBoss()
	{
		RowingControl.instance.rowingBoatControl.UpdateRiverFlowSpeed();
		
		//固定位置的金币也要删除
		foreach(GameObject coin in coinList){
			// The three-second delay matches the wait in PushBackBoss.
			DestroyObject(coin, 3f);
		}
		StartCoroutine("PushBackBoss");
	}
	
	IEnumerator PushBackBoss()
	{
		yield return new WaitForSeconds(3f);
		SpawnManager.instance.PutbackSpawnObject(this.gameObject);
	}
}
