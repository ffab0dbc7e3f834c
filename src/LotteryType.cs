/// <summary>
/// Debris1 restarts at 4, so Debris1–10 take 4–13 beside Coin 20.
/// </summary>
public enum LotteryType
{

	Magnet = 1,

	Shield,

	RideShark,

	Coin = 20,

	Diamond = 21,

	Debris1 = 4,

	Debris2,

	Debris3,

	Debris4,

	Debris5,

	Debris6,

	Debris7,

	Debris8,

	Debris9,

	Debris10
}
