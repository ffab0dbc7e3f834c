/*
 * Keeps one countdown each for magnet, shield and ride. The countdowns only tick while the game
 * state is Running. Callers test the Percent methods for a value above zero. When a ride starts or
 * runs out, the riders' HumansAnims state switches, which changes their animation. Picked-up ride
 * props also count a streak of the same kind and refresh the run panel.
 */
using UnityEngine;

/// <summary>
/// Timed power-ups of a run: magnet, shield and the ride (shark prop or a shark or dolphin head
/// picked up on the road). Each counts down while the game runs; the ride speeds the boat.
/// </summary>
public class PowerupManager : MonoBehaviour {

	public static PowerupManager instance;
	public float magnetDuration = 10f;
	public float shieldDuration = 10f;
	public float rideDuration = 6f;
	/// <summary>
	/// For example, four sharks in a row give 1, 2, 3, 1; a dolphin after two sharks gives 1.
	/// </summary>
	public int powerUpItemNum;		//连续捡到同一种坐骑的个数 (最多3)
	public PowerUpItemType curPowerUpType = PowerUpItemType.None;
	public int passedRoadCount;		//击败Boss后经过的路段, DriverProp 每3段出一个坐骑

	float magnetTime;
	float shieldTime;
	float rideTime;

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		magnetTime = shieldTime = rideTime = 0;
		powerUpItemNum = 0;
		curPowerUpType = PowerUpItemType.None;
		passedRoadCount = 0;
	}

	void Update()
	{
		if (Master.gameState != GameState.Running)
		{
			return;
		}
		magnetTime = Mathf.Max(0, magnetTime - Time.deltaTime);
		shieldTime = Mathf.Max(0, shieldTime - Time.deltaTime);
		// Only decrements while a ride is active, so the riders go back to Game exactly once, on
		// the frame the timer crosses zero.
		if (rideTime > 0 && (rideTime -= Time.deltaTime) <= 0)
		{
			rideTime = 0;
			SetRidersState(humansState.Game);
		}
	}

	public void EquipMagnet()
	{
		magnetTime = magnetDuration;
	}

	public void EquipShield()
	{
		shieldTime = shieldDuration;
	}

	public void RideShark()
	{
		// The timer is reset to the full duration, not extended.
		rideTime = rideDuration;
		SetRidersState(humansState.RideShark);
		if (MusicManager.instance != null)
		{
			MusicManager.instance.PlayRideShark();
		}
	}

	public void GetRideSharkProp()
	{
		GetRideProp(PowerUpItemType.Shark);
	}

	public void GetRideDolphinProp()
	{
		GetRideProp(PowerUpItemType.Dolphin);
	}

	void GetRideProp(PowerUpItemType type)
	{
		powerUpItemNum = (type == curPowerUpType && powerUpItemNum < 3) ? powerUpItemNum + 1 : 1;
		curPowerUpType = type;
		RideShark();
		GameObject gameRunPanel = LTUIManager.instance.GetPanel("GameRunPanel");
		if (gameRunPanel != null)
		{
			gameRunPanel.SendMessage("UpdateSharkPanel");
		}
	}

	void SetRidersState(humansState state)
	{
		Healthy healthy = RowingControl.instance.healthy;
		foreach (HumansAnims anim in new HumansAnims[] { healthy.Anim_01, healthy.Anim_02, healthy.Anim_03 })
		{
			if (anim != null) anim.HumansState = state;
		}
	}

	public float MagnetDurationPercent()
	{
		// 1 right after equipping, falling to 0 when it runs out; Gold and Healthy only check for
		// a value above zero.
		return magnetTime / magnetDuration;
	}

	public float ShieldDurationPercent()
	{
		return shieldTime / shieldDuration;
	}

	public float RideSharkDurationPercent()
	{
		return rideTime / rideDuration;
	}
}
