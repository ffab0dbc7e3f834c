/// <summary>
/// Random mission kinds numbered 0 to 5, with None as 0.
/// </summary>
public enum RandomMissionType
{

	None,

	Xiaobai,

	TresureBox,

	CoinBag,

	PropItem,

	PlayerRank
}
