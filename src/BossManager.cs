/*
 * Singleton gate that hands out at most one pooled boss at a time, only when 30 seconds have
 * passed since the last boss ended.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {
	
	public static BossManager instance;
	
	GameObject activeBoss;
	
	float endBossTime;

	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	public void Init(){
		if(activeBoss != null){
			DestroyObject(activeBoss);
		}
		// Backdating the end time by 30 seconds lets a boss spawn right after Init.
		endBossTime = Time.time-30f;
	}
	
	public GameObject CreateBoss(int id)
	{
		//Boss是否活跃
		if(activeBoss == null && (Time.time - endBossTime > 30f))
		{
			//获取Boss
			activeBoss = SpawnManager.instance.GetSpawnObject(SpawnType.Boss1);
			
			activeBoss.SetActive(true);
			
			return activeBoss;
		}
		return null;
	}
	
	public void EndBossRoad()
	{
		GroundManager.instance.groundType = GroundType.Normal;
		
		// Starts the 30-second cooldown and frees the slot for the next boss.
		endBossTime = Time.time;
		activeBoss = null;
	}
}
