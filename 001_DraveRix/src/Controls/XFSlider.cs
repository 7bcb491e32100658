/*
 * Gives the slider a per-platform height while HeightRequest is still -1 (unset): 34 on iOS, 18 on
 * Android and 44 elsewhere.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFSlider : Slider
	{
		public XFSlider() : base()
		{
			if (this.HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						this.HeightRequest = 34;
						break;
					case TargetPlatform.Android:
						this.HeightRequest = 18;
						break;
					default:
						this.HeightRequest = 44;
						break;
				}
			}
		}
	}
}
