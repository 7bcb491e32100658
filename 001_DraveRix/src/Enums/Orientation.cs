/*
 * Device orientations; each specific value includes its general orientation's bit, e.g. PortraitUp
 * 5 = 4 + Portrait 1.
 */
namespace DraveRix.Enums
{
	public enum Orientation
	{
		None = 0,
		Portrait = 1,
		Landscape = 2,
		PortraitUp = 5,
		PortraitDown = 9,
		LandscapeLeft = 18,
		LandscapeRight = 34
	}
}
