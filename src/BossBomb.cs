/*
 * Makes a mine bob on an animation curve and, on any trigger contact, spawns the explosion prefab
 * one unit above it and destroys itself.
 */
using UnityEngine;

public class BossBomb : MonoBehaviour {
	
	public  AnimationCurve WaterClip;
	private Transform      Self;
	private bool           HasHit;
	private int            l;
	private Vector3        TempPos;
	public  GameObject     explosion;
	private Keyframe[]     ks;

	// Use this for initialization
	void Start () {
		Self = transform;
		TempPos = Self.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Adding world x and z to the curve input puts mines at different spots out of phase; the
		// curve value is scaled by 0.3 around the starting height.
		Self.localPosition = new Vector3(Self.localPosition.x, WaterClip.Evaluate(Time.time + (Self.position.z + Self.position.x))*0.3f + TempPos.y, Self.localPosition.z);
	}

	[ContextMenu("GetCurve")]
	void GetCurve()
	{
		// Five keys at times 0, 0.25, 0.5, 0.75 and 1 trace one sine period with amplitude 0.5.
		ks = new Keyframe[5];
		for (int i = 0; i < ks.Length; i++) {
			ks[i] = new Keyframe(i*0.25f,  Mathf.Sin((Mathf.PI/2f)*i)*0.5f);
		}
		WaterClip = new AnimationCurve(ks);
		WaterClip.preWrapMode = WrapMode.PingPong;
		WaterClip.postWrapMode = WrapMode.PingPong;
		// Removes the middle key at time 0.5, whose value is near zero.
		WaterClip.RemoveKey(2);
	}

	void OnTriggerEnter(Collider Player)
	{

		Instantiate(explosion, Self.position+Vector3.up*1f, Quaternion.identity);
		Destroy(this.gameObject);
	}
}
