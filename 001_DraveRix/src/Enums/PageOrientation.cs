/*
 * Two page layout directions, Horizontal 0 and Vertical 1.
 */
namespace DraveRix.Enums
{
	public enum PageOrientation
	{
		Horizontal,
		Vertical
	}
}
