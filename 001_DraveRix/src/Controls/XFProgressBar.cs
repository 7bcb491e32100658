/*
 * Gives the progress bar a per-platform height while HeightRequest is still -1 (unset): 2 on iOS,
 * 16 on Android and 4 elsewhere.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFProgressBar : ProgressBar
	{
		public XFProgressBar():base()
		{
			if (this.HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						this.HeightRequest = 2;
						break;
					case TargetPlatform.Android:
						this.HeightRequest = 16;
						break;
					default:
						this.HeightRequest = 4;
						break;
				}
			}
		}
	}
}
