/// <summary>
/// isLow: on a low-end device AssetManager skips the heaviest road. The desktop host is not low-end.
/// </summary>
public static class QualityManager {
	public static bool isLow;
}
