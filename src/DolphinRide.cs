/*
 * Any trigger entry grants the dolphin ride power-up, then hides this pickup.
 */
using UnityEngine;

public class DolphinRide : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		PowerupManager.instance.GetRideDolphinProp();
		gameObject.SetActive(false);
	}
}
