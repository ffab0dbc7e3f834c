/*
 * Any collider entering this trigger makes RainbowManger leave the rainbow road.
 */
using UnityEngine;

public class ExitRainbowRoad : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		RainbowManger.instance.ExitRainbowRoad();
	}
}
