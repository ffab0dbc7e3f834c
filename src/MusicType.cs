/// <summary>
/// Sound cue values numbered 0 to 9 in declaration order.
/// </summary>
public enum MusicType
{

	StartGame,

	ScrollLeft,

	ScrollRight,

	Hurt,

	GiftBag,

	Resurrect,

	Die,

	Upgrade,

	UpgradeMax,

	EnterRainbow
}
