using UnityEngine;

/// <summary>
/// A role's rider model and its boat at each level.
/// </summary>
[System.Serializable]
public class PlayerDate
{
	public GameObject PlayerMod;
	public LevelDate Level_1;
	public LevelDate Level_2;
	public LevelDate Level_3;
	public LevelDate Level_4;
	public LevelDate Level_5;
}
