using UnityEngine;

public class CameraTarget : MonoBehaviour {

	public Transform player;
	private float curY;
	public float damp = 5;
	private float heightMulti = 1;
	public static float height = 11;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Lerp clamps t at 1, so a slow frame snaps to the shared height.
		curY = Mathf.Lerp(curY, height * heightMulti, Time.deltaTime * damp);
		transform.localPosition = new Vector3(0,curY,15);
	}
}
