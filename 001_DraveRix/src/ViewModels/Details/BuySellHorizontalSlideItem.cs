/*
 * Extends HorizontalSlideItem with the IsBuyGreen flag and the BuySellRed and BuySellGreen
 * colours. All three are stored as given, and setting the flag does not pick either colour.
 */
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
	public class BuySellHorizontalSlideItem : HorizontalSlideItem
	{
		private bool _IsBuyGreen;
		public bool IsBuyGreen {
			get {
				return _IsBuyGreen;
			}
			set {
				SetProperty (ref _IsBuyGreen, value);
			}
		}

		private Color _buySellRed;
		public Color BuySellRed {
			get {
				return _buySellRed;
			}
			set {
				SetProperty (ref _buySellRed, value);
			}
		}

		private Color _buySellGreen;
		public Color BuySellGreen {
			get {
				return _buySellGreen;
			}
			set {
				SetProperty (ref _buySellGreen, value);
			}
		}

	}
}
