/*
 * While the game state is Running, each frame reads a swipe from the Scroll component to change
 * lanes, eases the hull toward its lane and moves the boat forward by GetBoatSpeed times the frame
 * time. That same step goes into the shared PlayerFlags as both distance and score, so score grows
 * one point per unit rowed. River flow joins the speed only after UpdateRiverFlowSpeed copies it
 * from ScenesPointing.
 */
using UnityEngine;

/// <summary>
/// Rows the boat down the roads while the game runs, moves it across the three lanes on a swipe
/// and counts distance, time and score.
/// </summary>
public class RowingBoatControl : MonoBehaviour {

	public float Speed_Move = 15f;	//船原始速度
	public int PathId;				//航道 -1 左, 0 中, 1 右
	public float laneWidth = 3f;
	public Transform Child;			//船身
	public RoadLine ScenesPointing;	//船所在的路
	public ShipsControl shipControl;
	public bool isDownHill;
	public float downHillSpeedUp = 1.5f;
	public float rideSpeedUp = 1.6f;

	float riverFlowSpeed;
	Scroll scroll;
	PlayerFlags playerFlags;

	void Start()
	{
		scroll = GetComponent<Scroll>();
		playerFlags = RowingControl.instance.playerFlags;
	}

	public float GetBoatSpeed()
	{
		// Flow is added before the multipliers, and the multipliers stack: own speed 15 plus flow
		// 5 gives 20, downhill makes it 30, and a shark ride on top makes it 48.
		float speed = Speed_Move + riverFlowSpeed;
		if (isDownHill)
		{
			speed *= downHillSpeedUp;
		}
		if (PowerupManager.instance.RideSharkDurationPercent() > 0)
		{
			speed *= rideSpeedUp;
		}
		return speed;
	}

	//水流速度取当前路段的设定
	public void UpdateRiverFlowSpeed()
	{
		riverFlowSpeed = ScenesPointing != null ? ScenesPointing.ScenesPoint.Speed : 0f;
	}

	void Update()
	{
		if (Master.gameState != GameState.Running)
		{
			return;
		}
		int scrollResult = scroll.GetScrollResult();
		// A result of 1 moves one lane left and -1 one lane right; a swipe toward the outside from
		// an outer lane is ignored.
		if (scrollResult == 1 && PathId > -1)
		{
			PathId--;
			MusicManager.instance.PlayerScrollLeft();
		}
		else if (scrollResult == -1 && PathId < 1)
		{
			PathId++;
			MusicManager.instance.PlayerScrollRight();
		}
		// Each frame the hull closes an 8*deltaTime share of the remaining gap toward x = PathId *
		// laneWidth; for example, PathId -1 gives a target of -3.
		Child.localPosition = Vector3.Lerp(Child.localPosition, new Vector3(PathId * laneWidth, Child.localPosition.y, Child.localPosition.z), Time.deltaTime * 8f);

		float move = GetBoatSpeed() * Time.deltaTime;
		transform.position += transform.forward * move;
		playerFlags.runDistance += move;
		playerFlags.runTime += Time.deltaTime;
		playerFlags.runScore += move;
		if (!TutorialManager.instance.isTutorial)
		{
			RandomMissionManager.instance.UpdateDistance(playerFlags.runDistance);
		}
		// 结算时许诺的距离到了: 得到一张玩具卡片, 下次结算放进卡片位; 一次许诺只给一张
		if (playerFlags.acquiredToyCardDistance > 0 && playerFlags.acquiredToyCard == null && playerFlags.runDistance >= playerFlags.acquiredToyCardDistance)
		{
			// The distance is cleared before the draw, so the card is granted only once per
			// promised distance.
			playerFlags.acquiredToyCardDistance = 0;
			playerFlags.acquiredToyCard = ItemDropMgr.instance.DrawToyCard();
			GameRunUI.instance.PlayToyCardAni(int.Parse(playerFlags.acquiredToyCard.itemId) - 200);
		}
	}
}
