/// <summary>
/// Currency kinds from 20; Coin and Diamond match ItemID's 20 and 21.
/// </summary>
public enum CurrencyType
{

	Coin = 20,

	Diamond = 21,

	Melon = 22,

	Peach,

	Apple,

	RMB
}
