/*
 * Moves an obstacle back and forth between two points, given as offsets from where its spawner
 * left it. The points are fixed on the first running frame after each enable.
 */
using UnityEngine;

/// <summary>
/// 移动障碍物: 在A、B两点之间往返，并转向前进方向。
/// </summary>
public class ObstacleMotorCS : MonoBehaviour {

	public Vector3 PointA = new Vector3(0, 0, 2);	//点A位置(相对出生点)
	public Vector3 PointB = new Vector3(0, 0, -2);	//点B位置(相对出生点)
	public Vector3 pointA;	//点A实际位置
	public Vector3 pointB;	//点B实际位置
	public float Speed = 3;
	public float MinDis = 0.2f;
	public float RoationSmooth = 5;
	private Vector3 target;
	private bool placed;

	void OnEnable() {
		// A reused pooled obstacle works out its points again from its new placement.
		placed = false;
	}

	void Update() {
		if (Master.gameState != GameState.Running) {
			return;
		}
		Transform self = transform;
		//生成器摆好位置之后的第一帧计算两点
		if (!placed) {
			// Offsets are rotated into the parent's space. For example, an unrotated obstacle at
			// local (0,0,10) gets A (0,0,12) and B (0,0,8).
			pointA = self.localPosition + self.localRotation * PointA;
			pointB = self.localPosition + self.localRotation * PointB;
			target = pointA;
			placed = true;
		}
		if (Vector3.Distance(self.localPosition, target) < MinDis) {
			target = target == pointA ? pointB : pointA;
		}
		// The direction is taken before the move, so facing still has a heading on the step that
		// reaches the target.
		Vector3 dir = target - self.localPosition;
		self.localPosition = Vector3.MoveTowards(self.localPosition, target, Speed * Time.deltaTime);
		if (dir != Vector3.zero) {
			self.localRotation = Quaternion.Slerp(self.localRotation, Quaternion.LookRotation(dir), RoationSmooth * Time.deltaTime);
		}
	}
}
