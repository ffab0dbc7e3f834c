using UnityEngine;

/// <summary>
/// Only drives the enemy animation each frame. EnemyState and Self are not read here.
/// </summary>
public class EnemyFollow : MonoBehaviour {
	private Transform Self;
	
	public humansState EnemyState;
	public EnemyAnimSc enemyAnim;
	// Use this for initialization
	void Start () {
		Self = transform;
	}
	
	// Update is called once per frame
	void Update () {
		enemyAnim.PlayAnims();
	}
}
