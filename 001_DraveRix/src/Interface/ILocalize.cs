/*
 * Reports the current locale as a string and sets the locale.
 */
namespace DraveRix.Interface
{
	public interface ILocalize
	{
		string GetCurrent();
		void SetLocale();
	}
}
