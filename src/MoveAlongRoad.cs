/*
 * Moves an object along the heading recorded by Init. Before Init the direction is zero and Move
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// Boss沿路前进: 醒来时记下路的方向，之后按给定速度向前移动。
/// </summary>
public class MoveAlongRoad : MonoBehaviour {

	private Vector3 direction;

	public void Init() {
		direction = transform.forward;
	}

	public void Move(float speed) {
		transform.position += direction * speed * Time.deltaTime;
	}
}
