// Stand-in for Rg.Plugins.Popup.Pages.PopupPage (package Rg.Plugins.Popup, not served here): a
// page shown modally over the current one through PushPopupAsync.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool HasSystemPadding { get; set; } = true;

        /// <summary>
        /// False shows and hides the popup without animation, whatever the caller asks.
        /// </summary>
        public bool IsAnimating { get; set; } = true;

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>
        /// Decides whether a tap outside the content closes the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }
    }
}
