/// <summary>
/// Gameplay mode values numbered 0 to 11, with None as 0.
/// </summary>
public enum GameMode
{

	None,

	NormalRun,

	SinglePlankBridge,

	Die,

	Fly,

	HighJump,

	MonkeyJump,

	Acc,

	Titan,

	BossFly,

	Guide,

	DriveTiger
}
