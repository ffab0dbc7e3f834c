/// <summary>
/// Charge identifiers with explicit values 1 to 13, declared out of order; None is -1.
/// </summary>
public enum ChargeID
{

	None = -1,

	UpgradeRole2_3 = 3,

	UpgradeRoleMax = 4,

	Resurrection = 2,

	UnlockRole5 = 1,

	DoubleCoin = 5,

	Diamond20 = 6,

	Diamond70 = 7,

	Diamond180 = 8,

	Diamond600 = 9,

	Gold10000 = 10,

	Gold30000 = 11,

	Gold60000 = 12,

	GiftBox = 13
}
