/*
 * Selects whether light shafts use a dynamic or a static shadowmap.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum LightShaftsShadowmapMode
	{
		Dynamic,
		Static,
	}
}
