/*
 * Entering this trigger tells the follow camera to switch to attribute set ID.
 */
using UnityEngine;

public class ChangeCameraAttri : MonoBehaviour {

	public int ID;
	
	void OnTriggerEnter(Collider other)
    {
        CameraFollowSc.self.SetCameraAttri(ID);
    }
}
