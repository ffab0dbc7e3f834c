using UnityEngine;

/// <summary>
/// On each boat model: where its riders sit.
/// </summary>
public class BoatDates : MonoBehaviour {
	public BoatPoses boatPoses;
}
