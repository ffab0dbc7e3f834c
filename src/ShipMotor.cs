using UnityEngine;

public class ShipMotor : MonoBehaviour {

	private Transform Self;
	
	public int Mode = 2;
	// Use this for initialization
	void Start () 
	{
		Self = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins at 500 degrees per second, about -Z in mode 1 and about Y in mode 2. Other values
		// leave it still.
		if(Mode == 1)
		{
			Self.Rotate(-Vector3.forward*Time.deltaTime*500);
		}
		if(Mode == 2)
		{
			Self.Rotate(Vector3.up*Time.deltaTime*500);
		}
	}
}
