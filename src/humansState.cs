/// <summary>
/// Four state values numbered 0 to 3, with CG first.
/// </summary>
public enum humansState
{

	CG,

	Game,

	Over,

	RideShark
}
