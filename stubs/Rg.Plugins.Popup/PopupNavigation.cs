// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation (package Rg.Plugins.Popup, not served
// here): the stack of popups shown through PushPopupAsync, closed from the top.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> svPopupStack = new List<PopupPage>();

        internal static Task PushAsync(INavigation pNavigation, PopupPage pPage, bool pAnimate)
        {
            svPopupStack.Add(pPage);
            return pNavigation.PushModalAsync(pPage, pAnimate && pPage.IsAnimating);
        }

        /// <summary>
        /// Closes the top popup; nothing happens when none is shown.
        /// </summary>
        public static Task PopAsync(bool pAnimate = true)
        {
            return Device.InvokeOnMainThreadAsync(() => PopTopAsync(pAnimate));
        }

        public static Task PopAllAsync(bool pAnimate = true)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                while (svPopupStack.Count > 0)
                {
                    await PopTopAsync(pAnimate);
                }
            });
        }

        static Task PopTopAsync(bool pAnimate)
        {
            if (svPopupStack.Count == 0)
            {
                return Task.CompletedTask;
            }
            var lvPage = svPopupStack[svPopupStack.Count - 1];
            svPopupStack.RemoveAt(svPopupStack.Count - 1);
            // The modal stack is the application's, whichever page pushed the popup (that page may be
            // gone by now). A popup already taken off it another way (e.g. Back) is only forgotten.
            var lvNavigation = Application.Current.MainPage.Navigation;
            var lvModalStack = lvNavigation.ModalStack;
            if (lvModalStack.Count == 0 || lvModalStack[lvModalStack.Count - 1] != lvPage)
            {
                return Task.CompletedTask;
            }
            return lvNavigation.PopModalAsync(pAnimate && lvPage.IsAnimating);
        }
    }
}
