/// <summary>
/// Ground kinds numbered 0 to 4, with Normal as the default.
/// </summary>
public enum GroundType
{

	Normal,

	IsLoading,

	Rainbow,

	Boss,

	Tutorial
}
