using UnityEngine;

/// <summary>
/// Marks a road piece for the boat: GroundManager points RowingBoatControl.ScenesPointing at the
/// road under the boat, and the boat rows with its river speed.
/// </summary>
public class RoadLine : MonoBehaviour {
	public RoadPoint ScenesPoint;
}
