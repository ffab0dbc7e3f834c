/// <summary>
/// Settings of one road piece: Speed is the river flow added to the boat's own speed.
/// </summary>
[System.Serializable]
public class RoadPoint
{
	public float Speed;
}
