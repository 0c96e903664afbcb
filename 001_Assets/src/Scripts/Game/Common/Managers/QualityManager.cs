using UnityEngine;

/*
	Graphics quality of the device: LOW on a low-memory device (AppUtil.isLow, the same test that lowers the frame
	rate), STANDARD otherwise. The effects ask it which extras they may show, the way they ask GameModeManager
	which features are on. The game has no quality above STANDARD, so there is no high-quality shading.
*/
public static class QualityManager {
	
	public static Quality GetQuality()
	{ return AppUtil.isLow ? Quality.LOW : Quality.STANDARD; }
	
	public static bool IsAtLeastQuality(Quality quality)
	{ return GetQuality() >= quality; }
	
	public static bool HasWeatherParticles()
	{ return IsAtLeastQuality(Quality.STANDARD); }
	
	public static bool HasHighQualityShading()
	{ return GetQuality() > Quality.STANDARD; }
	
	public static bool HasFog()
	{ return IsAtLeastQuality(Quality.STANDARD); }
	
	public static bool HasDecorations()
	{ return IsAtLeastQuality(Quality.STANDARD); }
	
	public static bool HasRotatePickups()
	{ return IsAtLeastQuality(Quality.STANDARD); }
	
	public static bool HasShadows()
	{ return IsAtLeastQuality(Quality.STANDARD); }
}
