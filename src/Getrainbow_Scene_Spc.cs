/*
 * Rainbow pickup that, while Enabled, spins at 50 degrees per second and bobs above the y recorded
 * in Start. Touching it hides it and enters the rainbow road for rainbowID.
 */
using UnityEngine;

public class Getrainbow_Scene_Spc : MonoBehaviour {
	Transform Self;
	public int rainbowID = 0;
	public bool Enabled;
	public AnimationCurve WaterClip;
	public float pingpongSpeed=.1f;
	public float pingpongheight=.1f;
	public float heigth=0;
	float TempH;
	public float NowH=0;
	bool ifOpenSpc=false;
	
	
	// Use this for initialization
	void Start () {
		Self=transform;
		NowH=Self.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		if(Enabled==true)
		{
			Self.Rotate(Vector3.up*50*Time.deltaTime);
			// The offset is the curve at time times pingpongSpeed, scaled by pingpongheight, plus
			// heigth.
			TempH=WaterClip.Evaluate(Time.time*pingpongSpeed)*pingpongheight+heigth;
			Self.position=new Vector3(Self.position.x,NowH+TempH,Self.position.z);
		}
	}
	
	void OnTriggerEnter (Collider other) {
		gameObject.SetActive(false);
		RainbowManger.instance.EnterRainbowRoad(rainbowID);
	}
}
