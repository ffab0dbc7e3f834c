/*
 * On each enable, waits one second, then asks the boss manager for a boss and, if one is granted,
 * places it at this spawner's position and rotation.
 */
using UnityEngine;
using System.Collections;

public class BossSpawn : MonoBehaviour {
	
	public int ID;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine("CreateBoss");
	}
	
	IEnumerator CreateBoss()
	{
		yield return new WaitForSeconds(1f);

		GameObject boss = RowingControl.instance.bossManager.CreateBoss(ID);
		
		if(boss != null)
		{
			boss.transform.position = transform.position;
			boss.transform.rotation = transform.rotation;
		}
	}
}
