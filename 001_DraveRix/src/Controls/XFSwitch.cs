/*
 * Gives the switch a per-platform height while HeightRequest is still -1 (unset): 31 on iOS, 27 on
 * Android and 40 elsewhere.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFSwitch : Switch
	{
		public XFSwitch() : base()
		{
			if (this.HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						this.HeightRequest = 31;
						break;
					case TargetPlatform.Android:
						this.HeightRequest = 27;
						break;
					default:
						this.HeightRequest = 40;
						break;
				}
			}
		}
	}
}
