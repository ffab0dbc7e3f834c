/// <summary>
/// SDK kinds: None is 0, and three platform values follow as 1 to 3.
/// </summary>
public enum SDKType
{

	None,

	Qihoo,

	Baidu,

	WanDouJia
}
