using UnityEngine;

// Makes new instances of the role, companion and boat models (Resources Dates/…, Healthy_I,
// Healthy_II, Boats/…) for the menu and the upgrade panel.
public class LTUITest : MonoBehaviour
{
	public static LTUITest instance;

	private PlayerDates[] dates;	// 按角色id
	private Object[] boats;			// 按等级

	void Awake()
	{
		instance = this;
		Object[] obs = Resources.LoadAll("Dates", typeof(GameObject));
		dates = new PlayerDates[obs.Length];
		for (int i = 0; i < obs.Length; i++)
		{
			dates[i] = ((GameObject)obs[i]).GetComponent<PlayerDates>();
		}
		boats = Resources.LoadAll("Boats", typeof(GameObject));
	}

	public GameObject[] GetRolesModel()
	{
		GameObject[] models = new GameObject[dates.Length];
		for (int i = 0; i < dates.Length; i++)
		{
			models[i] = GetRoleModelById(i);
		}
		return models;
	}

	public GameObject GetRoleModelById(int id)
	{
		return (GameObject)Instantiate(dates[id].playerDate.PlayerMod);
	}

	public GameObject GetPlayer2Model()
	{
		return (GameObject)Instantiate(Resources.Load("Healthy_II"));
	}

	public GameObject GetPlayer3Model()
	{
		return (GameObject)Instantiate(Resources.Load("Healthy_I"));
	}

	// 最后一个角色(动感小新)
	public GameObject GetMaxRoleModel()
	{
		return GetRoleModelById(dates.Length - 1);
	}

	public GameObject GetBoatModelByLevel(int level)
	{
		return (GameObject)Instantiate(boats[level - 1]);
	}
}
