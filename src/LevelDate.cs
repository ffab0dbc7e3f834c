using UnityEngine;

/// <summary>
/// One level of a role: the boat model.
/// </summary>
[System.Serializable]
public class LevelDate
{
	public GameObject BoatMod;
}
