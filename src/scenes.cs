/// <summary>
/// Scene values start at 1, so SceneSp is 4 and none is 0.
/// </summary>
public enum scenes
{

	Scene01 = 1,

	Scene02,

	Scene03,

	SceneSp
}
