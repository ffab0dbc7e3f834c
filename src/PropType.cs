/// <summary>
/// Prop values 1 to 4, matching ItemID's first four numeric values.
/// </summary>
public enum PropType
{

	Magnet = 1,

	Shield,

	StartRideShark,

	DoubleCoin
}
