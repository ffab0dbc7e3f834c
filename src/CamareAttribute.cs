/// <summary>
/// Serializable set of camera offset values with a descriptive label.
/// </summary>
[System.Serializable]
public class CamareAttribute
{
	public string info;
    public float distance;
    public float height;
    public float lookAtHeight;
    public float shiftAngle;
}
