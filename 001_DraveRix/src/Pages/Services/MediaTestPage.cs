/*
 * Content page showing only an empty stack layout on a blue background, built in the constructor.
 */
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
	public class MediaTestPage : ContentPage {

		private Button mvTakePic;
		private Button mvSelectPic;

		private Image mvImageView;

		public MediaTestPage() {
			StackLayout contentLayout = new StackLayout {
				BackgroundColor = Color.Blue,
			};

			Content = contentLayout;
		}
	}
}
