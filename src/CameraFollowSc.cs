using UnityEngine;
using System.Collections;

/// <summary>
/// The run camera: follows the boat at the distance, height and angle of the current camera
/// setting (ChangeCameraAttri triggers switch it).
/// </summary>
public class CameraFollowSc : MonoBehaviour {

	public static CameraFollowSc self;
	public Transform target;
	public CamareAttribute[] cameraAttris;
	public float damping = 4f;
	CamareAttribute attri;
	float closeScale = 1f;

	void Awake()
	{
		self = this;
		attri = cameraAttris[0];
	}

	public void SetCameraAttri(int id)
	{
		attri = cameraAttris[id];
	}

	void LateUpdate()
	{
		Vector3 back = Quaternion.AngleAxis(attri.shiftAngle, Vector3.up) * -target.forward;
		Vector3 pos = target.position + back * attri.distance * closeScale + Vector3.up * attri.height;
		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * damping);
		transform.rotation = Quaternion.LookRotation(target.position + Vector3.up * attri.lookAtHeight - transform.position);
	}

	//片头鲨鱼入水: 镜头先贴近再慢慢拉回
	IEnumerator EnemyClose()
	{
		for (float t = 0; t < 1f; t += Time.deltaTime / 2f)
		{
			closeScale = Mathf.Lerp(0.5f, 1f, t);
			yield return null;
		}
		closeScale = 1f;
	}
}
