/*
 * The material an obstacle or surface sounds and sparks like; AudioManager picks crash clips and
 * grind stems by it.
 */
public enum AudioMaterial
{
	Off,
	Wood,
	Stone,
	Metal,
	Glass,
	Ceramics,
	WindowGlass,
	RippingCloth,
	Paper,
	WallPaper
}
