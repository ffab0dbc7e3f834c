/// <summary>
/// Item identifiers in separate explicit ranges: 1–4, 20–21, 30–31, Suipian 51–60, Role 100–104 and
/// ToyCard 201–204. IsRoleItem relies on the Role range being contiguous.
/// </summary>
public enum ItemID
{

	None = 0,

	Magnet = 1,

	Shield = 2,

	RideShard = 3,

	DoubleCoin = 4,

	Suipian1 = 51,

	Suipian2 = 52,

	Suipian3 = 53,

	Suipian4 = 54,

	Suipian5 = 55,

	Suipian6 = 56,

	Suipian7 = 57,

	Suipian8 = 58,

	Suipian9 = 59,

	Suipian10 = 60,

	Coin = 20,

	Diamond = 21,

	PetXiaobai = 30,

	Pet2 = 31,

	Role1 = 100,

	Role2 = 101,

	Role3 = 102,

	Role4 = 103,

	Role5 = 104,

	ToyCard1 = 201,

	ToyCard2 = 202,

	ToyCard3 = 203,

	ToyCard4 = 204
}
