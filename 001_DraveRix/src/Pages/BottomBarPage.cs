/*
 * A tabbed page with its navigation bar hidden that checks, on each tab change, whether the page
 * inside a NavigationPage tab needs login. If the user isn't logged in, it asks on the main thread
 * whether to go to a login page. On yes it builds that page by reflection from its registered
 * class name and pushes it modally; on no it resets the app's main page. The app-wide flags
 * svLoginPopupAlert and svIsLoginShow hold the prompt back while one is open or the login page has
 * been shown.
 */
using System;
using System.Linq;
using System.Reflection;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using Xamarin.Forms;
namespace DraveRix.Pages
{
    public class BottomBarPage : TabbedPage
    {
        #region Class properties
        public Action ChangeTabTextAction;
        public BarThemeTypes BarTheme { get; set; } = BarThemeTypes.Light;
        public bool FixedMode { get; set; } = false;
        #endregion

        #region Class methods
        public BottomBarPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            CommonInit();
            CurrentPageChanged += BottomBarPage_CurrentPageChanged;
        }

        async void BottomBarPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // Only tabs wrapped in a NavigationPage are checked; a plain tab skips the login check
            // but still reaches the count below.
            if (CurrentPage is NavigationPage)
            {
                var currentPage = ((CurrentPage as NavigationPage).CurrentPage as AbsPage);

                if (App.svInstance.GetPageInfo(currentPage.PageCode).IsLoginrequire)
                {
                    if (!LoginManager.GetInstance().IsLogin())
                    {
                        // The alert and the modal push both run on the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                         {

                             // The first guard holds once the login page has been shown, the
                             // second while the alert is open, so repeated tab changes raise at
                             // most one prompt.
                             if (App.svIsLoginShow)
                                 return;
                             if (App.svLoginPopupAlert)
                                 return;
                             App.svLoginPopupAlert = true;
                             var answer = await DisplayAlert(string.Empty, ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));

                             // Cleared as soon as the user answers, so a later tab change can
                             // prompt again.
                             App.svLoginPopupAlert = false;
                             if (answer)
                             {

                                 var refModel = App.svInstance.GetPageInfo("800002");

                                 if (refModel == null)
                                     return;

                                 var maPage = typeof(AbsPage).GetTypeInfo().Assembly.GetType(refModel.ClassName);

                                 // True unless the top modal page already has the login page's
                                 // type, so it is not pushed twice.
                                 var tmpPage = Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != maPage;


                                 if (tmpPage)
                                 {
                                     var tmpArguments = new ArgumentInfo(true);
                                     var imagePageInstance = (AbsPage)Activator.CreateInstance(maPage, tmpArguments);

                                     imagePageInstance.PushMode = PagePushMode.PushModalAsync;
                               

                                     imagePageInstance.Title = ThemeUtils.GetLabel(refModel.LabelID);
                                     imagePageInstance.PageCode = refModel.Code;
                                     imagePageInstance.HeaderTitle = ThemeUtils.GetLabel(refModel.LabelID);
                                  
                                     await Navigation.PushModalAsync(imagePageInstance);
                                 }

                                 // Set even when the push was skipped because the page was already
                                 // on top.
                                 App.svIsLoginShow = true;


                             }
                             else
                             {
                                 // Declining replaces the main page through the App instance.
                                 App.GetInstance().SetMainPage();
                             }


                         });
                    }
                }
            }
            // Runs on every tab change, before the queued alert has been answered.
            App.RuntimeModel.UnReadCount = App.RuntimeModel.UnReadCount + 1;
        }
        /// <summary>
        /// Lets callers fire CurrentPageChanged, and so the login check, without switching tabs.
        /// </summary>
        public void RaiseCurrentPageChanged()
        {
            OnCurrentPageChanged();
        }
        #endregion

        public Color UnselectedTextColor { get; set; }
        public bool HideText { get; set; }
        public bool TranslucideBarOniOS { get; set; }
        public string GetIconAtIndex(int index)
        {
            // With three children, index 3 gives 2 < 3, so an out-of-range index returns an empty
            // string.
            if (Children.Count - 1 < index)
            {
                return string.Empty;
            }
            if (Children[index].Icon == null)
            {
                return string.Empty;
            }
            return Children[index].Icon.File;
        }
        void CommonInit()
        {
            HideText = false;
            TranslucideBarOniOS = true;
        }
        public enum BarThemeTypes
        {
            Light, DarkWithAlpha, DarkWithoutAlpha
        }
    }

    /// <summary>
    /// A content page with its navigation bar hidden; the two Send methods let outside code call
    /// its protected appearing and disappearing hooks.
    /// </summary>
    public class BottomBarPageOriginal : ContentPage
    {
        public BottomBarPageOriginal()
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }
        public void SendAppearing()
        {
            OnAppearing();
        }
        public void SendDisappearing()
        {
            OnDisappearing();
        }
    }
}
