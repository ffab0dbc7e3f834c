using UnityEngine;

public class SharkRide : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		// Any trigger entry grants the shark ride power-up, then hides this pickup.
		PowerupManager.instance.GetRideSharkProp();
		gameObject.SetActive(false);
	}
}
