using UnityEngine;

// Graphics settings per platform: low detail on mobile, high elsewhere.
public static class PlatformManager
{
	// levels of the project's quality settings
	private const int GFX_QUALITY_LEVEL_LOW = 0;
	private const int GFX_QUALITY_LEVEL_HIGH = 2;

	private static int m_QualityLevel = GFX_QUALITY_LEVEL_HIGH;

	public static void GfxSettingsInitDefault()
	{
		if (Application.isMobilePlatform || GlobalDefines.DEBUG_FORCE_MOBILE_LOW_DETAIL)
		{
			m_QualityLevel = GFX_QUALITY_LEVEL_LOW;
		}
		else
		{
			m_QualityLevel = GFX_QUALITY_LEVEL_HIGH;
		}
	}

	public static int GfxSettingsGetQualityLevel()
	{
		return m_QualityLevel;
	}

	public static void GfxSettingsDebugLogQualityLevel()
	{
		Debug.Log("Gfx quality level: " + m_QualityLevel);
	}
}
