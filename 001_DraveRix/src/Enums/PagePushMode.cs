/*
 * Names the two page push styles, plain and modal.
 */
namespace DraveRix.Enums
{
	public enum PagePushMode
	{
		PushAsync,
		PushModalAsync
	}
}
