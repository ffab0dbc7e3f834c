using UnityEngine;

/// <summary>
/// The obstacle groups of a road piece, for the death log: the road and the group nearest the boat.
/// </summary>
public class Obstacles : MonoBehaviour {
	public GameObject[] obstacle;
	public int ID;

	public string GetObstacleName()
	{
		string roadName = name.Replace("(Clone)", "");
		if (obstacle.Length == 0)
		{
			return roadName;
		}
		Vector3 boat = RowingControl.instance.rowingBoatControl.Child.position;
		ID = 0;
		for (int i = 1; i < obstacle.Length; i++)
		{
			if (Vector3.Distance(obstacle[i].transform.position, boat) < Vector3.Distance(obstacle[ID].transform.position, boat))
			{
				ID = i;
			}
		}
		return roadName + "_" + obstacle[ID].name;
	}
}
