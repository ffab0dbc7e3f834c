/// <summary>
/// isLow: on a low-end device AssetManager skips the heaviest road.
/// </summary>
public static class QualityManager {
	public static bool isLow;
}
