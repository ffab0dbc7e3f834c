/*
 * Floats a balloon bomb on a wave curve. When any collider enters its trigger, the next Update
 * spawns the BombTemp effect at the parent's explorePos child and hides the balloon. BackPos
 * restores the resting spot.
 */
using UnityEngine;

public class BalloonBomb : MonoBehaviour {
	Transform Self;
	public Transform bombPosition;
    public AnimationCurve WaterClip;
	bool HasHit=false;
	int l;

	Vector3 TempPos;
	public GameObject BombTemp;
	
	void Start () {
		Self=transform;
		TempPos=Self.localPosition;
		bombPosition=Self.parent.FindChild("explorePos");
	}
	void Update () {
		// The curve is sampled at time plus world x+z, so balloons at different places bob out of
		// phase; 0.3 scales the curve around the start y.
		Self.localPosition=new Vector3(Self.localPosition.x,WaterClip.Evaluate(Time.time+(Self.position.z+Self.position.x))*0.3f+TempPos.y,Self.localPosition.z);
		if(HasHit&&BombTemp!=null)
		{
            Instantiate(BombTemp,bombPosition.position,Quaternion.identity);
			Self.gameObject.active=false;
			HasHit=false;
		}
	}
	
	void BackPos()
	{
		HasHit=false;
		Self.localPosition=TempPos;
	}
	
	Keyframe[] ks;
	[ContextMenu("GetCurve")]
	void GetCurve () {
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(Mathf.PI * 0.5f * i) * 0.5f);
        }
        WaterClip = new AnimationCurve(ks);
        WaterClip.preWrapMode = WrapMode.PingPong;
        WaterClip.postWrapMode = WrapMode.PingPong;
        WaterClip.RemoveKey(2);
	}
	
	
	void OnTriggerEnter(Collider player) {
		HasHit=true;
	}
}
