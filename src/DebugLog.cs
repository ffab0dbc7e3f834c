/*
 * Each GUI pass labels the boat's current road with its selected obstacle and point speed; the
 * boat control is cached in Start from RowingControl.instance.
 */
using UnityEngine;

public class DebugLog:MonoBehaviour
{
	RowingBoatControl rowingBoatControl;

	void Start()
	{
		rowingBoatControl =  RowingControl.instance.rowingBoatControl;
	}
	
	void OnGUI()
	{
		RoadLine road = rowingBoatControl.ScenesPointing;
		
		if(road != null)
		{
			GUI.skin.label.fontSize = 35;
			
			string logText = road.gameObject.name;
			
			Obstacles obstacles = road.gameObject.GetComponent<Obstacles>();
			
			// Appends an obstacle name only when ID indexes a non-null entry.
			if(obstacles != null && obstacles.obstacle.Length > 0 && obstacles.ID >=0 && obstacles.ID < obstacles.obstacle.Length && obstacles.obstacle[obstacles.ID] != null)
			{
				logText += "_"+obstacles.obstacle[obstacles.ID].name;
			}
			
			logText += "_"+road.ScenesPoint.Speed;
			
			GUI.Label(new Rect(0,0,800,100),logText);	
		}
	}
}
