/*
 * Keeps a chain of road pieces in front of the boat and recycles them behind it. Each frame, Check
 * measures the boat's distance past the road ends: it retires passed roads, marks the road under
 * the boat as the current river line, and lays new roads until the last end is layAhead in front.
 * NextRoad picks each new piece from groundType and the theme counters in mapRandom. That choice
 * switches between tutorial, normal, boss, loading and rainbow roads. AssetManager and BossManager
 * also reset some of this state. Recycle empties a road's spawners, then pools or destroys it
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lays the roads ahead of the boat (each road's Start on the previous road's End), fills them
/// through their spawners and hands the passed ones back. groundType picks the kind of road.
/// </summary>
public class GroundManager : MonoBehaviour {

	public static GroundManager instance;
	public MapRandom mapRandom = new MapRandom();
	public GroundType groundType;
	public int roadsPerTheme = 16;	//每个主题的普通路数, 之后经加载路换下一个主题
	public int bossRoadAt = 8;		//每个主题第几段普通路换成Boss路
	public int maxBossRoads = 6;	//Boss没来时最多铺几段Boss路
	/// <summary>
	/// A new road is laid while the last road's end is less than this far ahead of the boat.
	/// </summary>
	public float layAhead = 200f;
	/// <summary>
	/// The oldest road is retired only once the boat is more than this far past its end.
	/// </summary>
	public float keepBehind = 30f;

	/// <summary>
	/// Oldest first, and each road starts where the previous one ends; Check reads the first and
	/// last entries.
	/// </summary>
	List<MapNode> roads = new List<MapNode>();
	/// <summary>
	/// Counts the boss roads laid in the current boss stretch, including the first one.
	/// </summary>
	int bossRoads;
	AssetManager assetManager;
	RowingBoatControl boat;

	public scenes SceneID
	{
		get { return (scenes)mapRandom.SceneID; }
	}

	void Awake()
	{
		instance = this;
	}

	public void Initialize(bool isTutorial)
	{
		assetManager = AssetManager.instance;
		boat = RowingControl.instance.rowingBoatControl;
		groundType = isTutorial ? GroundType.Tutorial : GroundType.Normal;
		// The first road has no predecessor, so it goes at this manager's own transform. The boat
		// is placed on its start before Check, because Check measures distances from the boat.
		LayNext();
		boat.transform.rotation = roads[0].transform.rotation;
		boat.transform.position = roads[0].StartPoint.position;
		Check();
	}

	// 在船本帧移动之后
	void LateUpdate()
	{
		// Check reads the last road, so it cannot run before Initialize has laid one.
		if (roads.Count > 0)
		{
			Check();
		}
	}

	// 船沿路前进方向越过该点的距离
	float Past(Transform point)
	{
		// Positive once the boat is beyond the point along its heading, and negative while the
		// point is still ahead.
		return Vector3.Dot(boat.transform.position - point.position, boat.transform.forward);
	}

	void Check()
	{
		// At least one road is always kept, so the lay-ahead loop below always has a last road.
		while (roads.Count > 1 && Past(roads[0].EndPoint) > keepBehind)
		{
			StartCoroutine(Recycle(roads[0].gameObject));
			roads.RemoveAt(0);
		}
		foreach (MapNode road in roads)
		{
			// The first road whose end is still ahead is the road the boat is on. Flow speed and
			// tutorial end are updated only when that road changes.
			if (Past(road.EndPoint) < 0)
			{
				RoadLine line = road.GetComponent<RoadLine>();
				if (line != boat.ScenesPointing)
				{
					boat.ScenesPointing = line;
					boat.UpdateRiverFlowSpeed();
					if (TutorialManager.instance.isTutorial && road.name.IndexOf("Tutorial") != 0)
					{
						TutorialManager.instance.EndTutorial();
					}
				}
				break;
			}
		}
		// For example, if the last end is 150 ahead, Past is -150, which is more than -200, so
		// another road is laid.
		while (Past(roads[roads.Count - 1].EndPoint) > -layAhead)
		{
			LayNext();
		}
	}

	void LayNext()
	{
		GameObject road = NextRoad();
		road.SetActive(true);
		MapNode node = road.GetComponent<MapNode>();
		MapNode last = roads.Count > 0 ? roads[roads.Count - 1] : null;
		road.transform.rotation = last != null ? last.transform.rotation : transform.rotation;
		road.transform.position = last != null ? last.EndPoint.position : transform.position;
		// Shifts the road by the gap between its root and its StartPoint, so the StartPoint lands
		// exactly on the chosen spot. For example, if the start sits 5 behind the root, the root
		// moves 5 forward.
		road.transform.position += road.transform.position - node.StartPoint.position;
		foreach (GoldSpawn spawn in road.GetComponentsInChildren<GoldSpawn>()) spawn.CreateCoin();
		foreach (ObjectSpawn spawn in road.GetComponentsInChildren<ObjectSpawn>()) spawn.CreateObject();
		foreach (MoveObjectSpawn spawn in road.GetComponentsInChildren<MoveObjectSpawn>()) spawn.CreateObject();
		roads.Add(node);
	}

	GameObject NextRoad()
	{
		switch (groundType)
		{
			case GroundType.Tutorial:
				GameObject road = assetManager.GetTutorialRoad();
				if (assetManager.IsTutorialEnd())
				{
					groundType = GroundType.Normal;
				}
				return road;
			case GroundType.Rainbow:
				return assetManager.GetRainbowRoad();
			case GroundType.IsLoading:
				if (assetManager.isLoading)
				{
					return assetManager.GetLoadingRoad(mapRandom.SceneID);
				}
				groundType = GroundType.Normal;
				break;
			case GroundType.Boss:
				// With maxBossRoads 6, calls 2 to 6 of a stretch return boss roads, and the 7th
				// falls through to a normal road.
				if (++bossRoads <= maxBossRoads)
				{
					return assetManager.GetBossRoad();
				}
				groundType = GroundType.Normal;
				break;
		}
		// The theme is read before the counter moves, so the loading road still belongs to the old
		// theme.
		int theme = mapRandom.SceneID;
		mapRandom.SceneMapId++;
		// With roadsPerTheme 16, the 17th call starts loading the next theme; theme % 4 + 1 cycles
		// 1→2→3→4→1.
		if (mapRandom.SceneMapId > roadsPerTheme)
		{
			// 换主题: 加载期间铺加载路, AssetManager 加载完把 SceneMapId 归零
			groundType = GroundType.IsLoading;
			assetManager.LoadNewGround(theme % 4 + 1);
			return assetManager.GetLoadingRoad(theme);
		}
		// The counter is advanced before this test, so the 8th normal-road call yields a boss road
		// instead.
		if (mapRandom.SceneMapId == bossRoadAt)
		{
			// BossManager.EndBossRoad 把 groundType 改回 Normal
			groundType = GroundType.Boss;
			bossRoads = 1;
			return assetManager.GetBossRoad();
		}
		return assetManager.GetRoad(theme, assetManager.GetNextMapId(theme));
	}

	IEnumerator Recycle(GameObject road)
	{
		foreach (GoldSpawn spawn in road.GetComponentsInChildren<GoldSpawn>())
		{
			if (spawn.coins != null) spawn.DestroyCoin();
		}
		foreach (ObjectSpawn spawn in road.GetComponentsInChildren<ObjectSpawn>()) spawn.DestroySpawn();
		foreach (MoveObjectSpawn spawn in road.GetComponentsInChildren<MoveObjectSpawn>()) spawn.DestroySpawn();
		foreach (DriverProp prop in road.GetComponentsInChildren<DriverProp>())
		{
			// 只收回还挂在这段路上的坐骑道具, 已回池或被别的路取走的不动
			if (prop.curDraiverItemObj != null && prop.curDraiverItemObj.transform.parent == prop.transform) prop.DestroyThisItem();
		}
		// 等放回对象的协程跑完再关掉这段路
		yield return new WaitForSeconds(2f);
		road.SetActive(false);
		// Roads not named with the "Road_" prefix are always pooled. For example, with SceneID 2,
		// "Road_1_5" is destroyed, while "Road_2_3" is pooled unless a load is in progress.
		if (road.name.IndexOf("Road_") == 0 && (assetManager.isLoading || road.name.IndexOf("Road_" + mapRandom.SceneID + "_") != 0))
		{
			// 旧主题的路不回池, 否则换主题后池子只增不减
			Destroy(road);
		}
		else
		{
			assetManager.addObject(road);
		}
	}
}
