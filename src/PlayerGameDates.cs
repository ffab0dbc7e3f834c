/// <summary>
/// The saved game values ShipsControl reads: points, gold, the selected role and each role's level.
/// </summary>
[System.Serializable]
public class PlayerGameDates
{
	public int Integration;
	public int Glod;
	public int PlayerID;
	public int[] Levels;
}
