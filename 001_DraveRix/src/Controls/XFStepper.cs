/*
 * Gives the stepper a per-platform height while HeightRequest is still -1 (unset): 29 on iOS, 48
 * on Android and 32 elsewhere.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFStepper : Stepper
	{
		public XFStepper()
		{
			if (this.HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						this.HeightRequest = 29;
						break;
					case TargetPlatform.Android:
						this.HeightRequest = 48;
						break;
					default:
						this.HeightRequest = 32;
						break;
				}
			}
		}
	}
}
