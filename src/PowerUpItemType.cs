/// <summary>
/// Power-up kinds from 1; None follows as 3, not zero.
/// </summary>
public enum PowerUpItemType
{

	Dolphin = 1,

	Shark,

	None
}
