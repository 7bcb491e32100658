/*
 * Gives the time picker a per-platform height while HeightRequest is still -1 (unset): 30 on iOS,
 * 45.5 on Android and 32 elsewhere.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFTimePicker : TimePicker
	{
		public XFTimePicker()
		{
			if (this.HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						this.HeightRequest = 30;
						break;
					case TargetPlatform.Android:
						this.HeightRequest = 45.5;
						break;
					default:
						this.HeightRequest = 32;
						break;
				}
			}
		}
	}
}
