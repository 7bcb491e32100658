// Stand-in for Rg.Plugins.Popup.Extensions (package Rg.Plugins.Popup, not served here):
// INavigation.PushPopupAsync.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        /// <summary>
        /// Shows the popup modally on this navigation and puts it on top of PopupNavigation's stack.
        /// </summary>
        public static Task PushPopupAsync(this INavigation pNavigation, PopupPage pPage, bool pAnimate = true)
        {
            return PopupNavigation.PushAsync(pNavigation, pPage, pAnimate);
        }
    }
}
