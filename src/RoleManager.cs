using UnityEngine;

// Skills of the selected role: coin and score bonus by level, and 动感小新's free revive.
// The attribute texts in data/roles.xml show these same numbers.
public class RoleManager : MonoBehaviour
{
	public static RoleManager instance;

	// 金币加成、得分加成(百分比)，每行一个角色，每列一个等级(1~5)
	private int[,] coinAdd = {
		{ 0, 10, 10, 20, 20 },
		{ 10, 20, 25, 50, 60 },
		{ 0, 0, 0, 0, 0 },
		{ 10, 10, 20, 25, 50 },
		{ 20, 25, 50, 60, 100 }
	};
	private int[,] scoreAdd = {
		{ 0, 0, 10, 10, 20 },
		{ 0, 0, 0, 0, 0 },
		{ 10, 20, 25, 50, 60 },
		{ 10, 10, 20, 25, 50 },
		{ 20, 25, 50, 60, 100 }
	};
	// 每局免费复活次数
	private int[] freeResurrect = { 0, 0, 0, 0, 1 };

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public int curRoleId
	{
		get { return LTUIInterface.instance.GetSelectedRoleId(); }
	}

	public float PlayerSingleRoundCoinAdd()
	{
		return coinAdd[curRoleId, Level() - 1] / 100f;
	}

	public float PlayerScoreAdd()
	{
		return scoreAdd[curRoleId, Level() - 1] / 100f;
	}

	public bool PlayerResurrectAdd(int resurrectCount)
	{
		return resurrectCount < freeResurrect[curRoleId];
	}

	int Level()
	{
		return LTUIInterface.instance.GetRoleLevel(curRoleId);
	}
}
