/*
 * Any trigger entry copies this isDownHill setting onto the rowing boat's control.
 */
using UnityEngine;
public class DownHillTrigger : MonoBehaviour
{
   
    public bool isDownHill;

    void OnTriggerEnter(Collider player)
    {
        RowingControl.instance.rowingBoatControl.isDownHill = isDownHill;
    }
}
