/// <summary>
/// The theme in use (1..4) and how many normal roads of it have been laid.
/// </summary>
[System.Serializable]
public class MapRandom
{
	public int SceneID = 1;
	public int SceneMapId;
}
