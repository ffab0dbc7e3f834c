/// <summary>
/// Input gesture values; None is last, with value 4, not zero.
/// </summary>
public enum Gesture
{

	Left,

	Right,

	Click,

	ShowTip,

	None
}
