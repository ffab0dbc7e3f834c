/// <summary>
/// Game state values numbered 0 to 5, with None as 0.
/// </summary>
public enum GameState
{

	None,

	Start,

	Pause,

	Running,

	Die,

	Resume
}
