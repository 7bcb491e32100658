/*
 * Gives the search bar a per-platform height while HeightRequest is still -1 (unset): 44 on iOS,
 * 45 on Android and 32 elsewhere.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFSearchBar : SearchBar
	{
		public XFSearchBar()
		{
			if (this.HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						this.HeightRequest = 44;
						break;
					case TargetPlatform.Android:
						this.HeightRequest = 45;
						break;
					default:
						this.HeightRequest = 32;
						break;
				}
			}
		}
	}
}
