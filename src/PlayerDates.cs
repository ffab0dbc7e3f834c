using UnityEngine;

/// <summary>
/// On each Resources/Dates view, one per role in role order: the role's model and boats.
/// </summary>
public class PlayerDates : MonoBehaviour {
	public PlayerDate playerDate;
}
