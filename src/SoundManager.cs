/// <summary>
/// Global volumes, both starting at 1; being static, they outlive scene loads.
/// </summary>
public static class SoundManager {
	public static float globalSoundsVolume = 1f;
	public static float globalMusicVolume = 1f;
}
