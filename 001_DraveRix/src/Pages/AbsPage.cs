/*
 * Base page for the app's screens. It builds a PageHeader above a content StackLayout, works out
 * the usable content size from the app area minus a per-platform amount, and then calls the
 * subclass's CreateComponents so subclasses can add views through AddContentView. OnPageStart
 * looks up a PageModel by code, may first prompt a logged-out user to log in, and creates the
 * target page by reflection from the model's class name. OnPageFinish pops a page again according
 * to the PushMode recorded on it. Pages subscribe to BaseMessageModel messages to recolour the
 * header when the account category changes, and can join LoginManager's subscribers to get login
 * callbacks through OnNotifiabled.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Forms;

using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.ViewModels;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Enums;
using DraveRix.Theme;
using DraveRix.Runtime;

namespace DraveRix.Pages
{
    /// <summary>
    /// Implements INotifiable&lt;bool&gt; so LoginManager can register the page and call
    /// OnNotifiabled when the current user changes.
    /// </summary>
    public abstract class AbsPage : ContentPage, INotifiable<bool>
    {
        /// <summary>
        /// Inner content area below the header; AddContentView and ContentPadding act only on it,
        /// never on the header.
        /// </summary>
        private StackLayout mvPageContainerLayout;
        private PageHeader mvPageHeader;
        private bool mvHeaderVisible = false;
        private bool mvHeaderOptionVisible = false;

        /// <summary>
        /// Only assigned in Init, from App.AppAreaHeight minus a platform amount, so later size
        /// changes are not reflected.
        /// </summary>
        protected double PageContentHeight { get; private set; }
        protected double PageContentWidth { get; private set; }

        /// <summary>
        /// Set by the argument constructor before Init runs, so CreateComponents can already read
        /// it; it stays null with the parameterless constructor.
        /// </summary>
        protected ArgumentInfo mvArgumentInfo;

        /// <summary>
        /// Bindable string property with an empty default, exposed through Background.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create("Background", typeof(string), typeof(AbsPage), "");

        public string Background
        {
            get { return (string)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        //---------------------
        // Page Navigation
        //---------------------
        private MessengerCenter mvMessenger = null;

        /// <summary>
        /// OnPageStart sets this on the new page to the mode used to show it. OnPageFinish uses it
        /// to choose between the modal and the navigation stack, and does nothing for any other
        /// value.
        /// </summary>
        public PagePushMode PushMode
        {
            set;
            get;
        }
        /// <summary>
        /// True between OnAppearing and OnDisappearing.
        /// </summary>
        public bool IsAppearing
        {
            set;
            get;
        }
        public bool IsFinish
        {
            private set;
            get;
        }

        //---------------------
        //  Constructor
        //---------------------
        public AbsPage(ArgumentInfo argumentInfo)
        {
            // Stored before Init because Init ends by calling CreateComponents, which may need the
            // arguments.
            mvArgumentInfo = argumentInfo;
            Init();
        }
        public AbsPage()
        {
            Init();
        }

        /// <summary>
        /// Shared by both constructors. CreateComponents is called from here, during base
        /// construction, so it runs before the subclass constructor body.
        /// </summary>
        void Init()
        {
            IsFinish = false;
            // Hides the platform navigation bar; the PageHeader built below takes its place.
            NavigationPage.SetHasNavigationBar(this, false);

            PageContentHeight = App.AppAreaHeight;
            switch (Device.OS)
            {
                case TargetPlatform.iOS:

                    // A 375 by 768 app area loses two amounts: 768 - 49 - 34 = 685. Any other iOS
                    // size loses 49 only, so 667 becomes 618.
                    if (App.AppAreaWidth == 375 && App.AppAreaHeight == 768)
                    { // iPhone X
                        PageContentHeight = PageContentHeight - 49 - 34;
                    }
                    else
                    {
                        PageContentHeight -= 49;
                    }

                break;

                case TargetPlatform.Android:

                    // Android subtracts 56, so 640 becomes 584; other platforms keep the full app
                    // height.
                    PageContentHeight -= 56;

                    break;
            }

            PageContentWidth = App.AppAreaWidth;

            //------------
            // Properties
            //------------
            mvPageContainerLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Spacing = 0
            };

            mvPageHeader = new PageHeader();
            mvPageHeader.BackgroundColor = ThemeUtils.HeaderViewColor();

            // Every header tap goes through OnTappedHeader, which dispatches on the tap value.
            mvPageHeader.OnTappedHeader += OnTappedHeader;

            //------------
            // Widget
            //------------
            var pbl_Container = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = 
                {
                    mvPageHeader,
                    mvPageContainerLayout
                }
            };

            //------------
            // Layout
            //------------
            Content = pbl_Container;

            // These come last because both need the finished layout: CreateComponents adds into
            // mvPageContainerLayout, and the message handler recolours mvPageHeader.
            AddMessengerCenter();
            CreateComponents();

        }

        /// <summary>
        /// Subclasses build their views here through AddContentView; it is called once, from Init.
        /// </summary>
        public abstract void CreateComponents();

        protected void AddContentView(View pContent)
        {
            mvPageContainerLayout.Children.Add(pContent);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsAppearing = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsAppearing = false;
        }

        /// <summary>
        /// Created lazily on first access, one per page; AddMessengerCenter touches it during Init.
        /// </summary>
        public MessengerCenter Messenger
        {
            get
            {
                if (mvMessenger == null)
                {
                    mvMessenger = new MessengerCenter();
                }
                return mvMessenger;
            }
        }

        /// <summary>
        /// Write-only; the padding applies to the content area, not the header.
        /// </summary>
        protected Thickness ContentPadding
        {
            set
            {
                mvPageContainerLayout.Padding = value;
            }
        }

        /// <summary>
        /// OnPageStart copies the calling page's PageCode into the new page's PrePageCode.
        /// </summary>
        public string PrePageCode { get; set; }
        public string PageCode { get; set; }

        public string TitleLabel { get; set; }

        /// <summary>
        /// Write-only setters in this group forward straight to the header control.
        /// </summary>
        public string HeaderTitle
        {
            set
            {
                mvPageHeader.PageTitle = value;
            }
        }

        public string HeaderOptionTitle
        {
            set
            {
                mvPageHeader.PageOptionTitle = value;
            }
        }

        public Color HeaderBackgroundColor
        {
            set
            {
                mvPageHeader.BackgroundColor = value;
            }
        }

        /// <summary>
        /// The value is cached in mvHeaderVisible, which starts false, so the getter returns the
        /// last value set through this property.
        /// </summary>
        public bool HeaderVisible
        {
            set
            {
                mvHeaderVisible = value;
                mvPageHeader.IsVisible = mvHeaderVisible;
            }
            get
            {
                return mvHeaderVisible;
            }
        }

        public bool HeaderOptionVisible
        {
            set
            {
                mvHeaderOptionVisible = value;
                mvPageHeader.OptionVisible = mvHeaderOptionVisible;
            }
            get
            {
                return mvHeaderOptionVisible;
            }
        }

        /// <summary>
        /// Only AbsEventArgs&lt;int&gt; taps are handled. Value 1 finishes the page with animation
        /// and value 2 calls OnHeaderOptionTapped; other values and other argument types are
        /// ignored.
        /// </summary>
        private void OnTappedHeader(object sender, EventArgs args)
        {
            if (args is AbsEventArgs<int>)
            {
                AbsEventArgs<int> pEventArgs = (AbsEventArgs<int>)args;
                if (pEventArgs.Value == 1)
                {
                    OnPageFinish();
                }
                else if (pEventArgs.Value == 2)
                {
                    OnHeaderOptionTapped(sender, args);
                }
            }
        }

        /// <summary>
        /// Public delegate field that callers or subclasses assign to handle the header's option
        /// tap.
        /// </summary>
        public PageHeader.TappedHeaderDelegate OnHeaderOptionTapped;

        /// <summary>
        /// LoginManager calls this for each registered subscriber when CurrentUser changes; it is
        /// empty by default.
        /// </summary>
        public virtual void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
        }

        /// <summary>
        /// LoginManager keys subscribers by ToString(), so pages with equal ToString() values share
        /// one slot and the later one replaces the earlier.
        /// </summary>
        public void AddLoginListener()
        {
            LoginManager.GetInstance().AddSubscriber(this);
        }

        /// <summary>
        /// Uses the ordinary OnPageStart path, so this code must have a PageModel in App's page
        /// info or nothing opens.
        /// </summary>
        public async Task OnLoginPageStart()
        {
            await OnPageStart("800002", new ArgumentInfo(false), PagePushMode.PushModalAsync);
        }

        public virtual async Task OnPageFinish()
        {
            await OnPageFinish(true);
        }

        /// <summary>
        /// Returns without popping when the stack for this page's PushMode is empty; after a pop,
        /// the BindingContext is cleared.
        /// </summary>
        public virtual async Task OnPageFinish(bool pIsAnimated)
        {
            IsFinish = false;

            if (PushMode == PagePushMode.PushModalAsync)
            {
                if (Navigation.ModalStack.Count ==  0)
                {
                    return;
                }

                await Navigation.PopModalAsync(pIsAnimated);
                this.BindingContext = null;
            }
            else if (PushMode == PagePushMode.PushAsync)
            {
                if (Navigation.NavigationStack.Count == 0)
                {
                    return;
                }

                await Navigation.PopAsync(pIsAnimated);
                this.BindingContext = null;
            }
        }

        /// <summary>
        /// An unknown code does nothing. The model's class is instantiated with argumentInfo, so it
        /// needs a public constructor taking ArgumentInfo. The push is skipped when the top page of
        /// the chosen stack already has that type, so a repeat call for the page on top does
        /// nothing.
        /// </summary>
        public async Task OnPageStart(string pPageCode, ArgumentInfo argumentInfo, PagePushMode mode = PagePushMode.PushAsync)
        {
            PageModel lvPageModel = App.svInstance.GetPageInfo(pPageCode);
            if (lvPageModel != null)
            {
                if (lvPageModel.IsLoginrequire)
                {
                    if (!LoginManager.GetInstance().IsLogin())
                    {
                        // The prompt is queued on the main thread and not awaited, so this method
                        // returns before the user answers.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Two App flags gate the prompt. svIsLoginShow skips it once the login
                            // page has been opened from here. svLoginPopupAlert skips it while
                            // another prompt is open and is reset when the alert closes.
                            if (App.svIsLoginShow)
                            {
                                return;
                            }

                            if (App.svLoginPopupAlert)
                            {
                                return;
                            }

                            // 已經有顯示, 跳過
                            App.svLoginPopupAlert = true;
                            bool result = await DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));
                            App.svLoginPopupAlert = false;

                            if (result)
                            {
                                await OnLoginPageStart();
                                // Set only after the login page has been opened; on No, nothing
                                // opens and the requested page is not shown later either.
                                App.svIsLoginShow = true;
                            }

                        });

                    }
                    else
                    {
                        Assembly assembly = typeof(AbsPage).GetTypeInfo().Assembly;
                        // ClassName must be the full name of a type in this assembly. An unknown
                        // name gives null, and Activator.CreateInstance then throws
                        // ArgumentNullException.
                        Type lvType = assembly.GetType(lvPageModel.ClassName);

                        if (mode == PagePushMode.PushModalAsync)
                        {
                            // Compares exact runtime types, so the same type deeper in the stack
                            // is still pushed again.
                            if (Navigation.ModalStack.Count == 0 || (Navigation.ModalStack.Last().GetType() != lvType))
                            {
                                // The new page gets this mode so that its own OnPageFinish pops
                                // the matching stack.
                                AbsPage lvView = (AbsPage)Activator.CreateInstance(lvType, argumentInfo);
                                lvView.PushMode = mode;
                                lvView.Title = ThemeUtils.GetLabel( lvPageModel.LabelID);
                                lvView.PrePageCode = PageCode;
                                lvView.PageCode = lvPageModel.Code;
                                lvView.HeaderTitle = ThemeUtils.GetLabel(lvPageModel.LabelID);

                                await Navigation.PushModalAsync(lvView);
                            }
                        } 
                        else if (mode == PagePushMode.PushAsync)
                        {
                            if (Navigation.NavigationStack.Count == 0 || (Navigation.NavigationStack.Last().GetType() != lvType))
                            {
                                AbsPage lvView = (AbsPage)Activator.CreateInstance(lvType, argumentInfo);
                                lvView.PushMode = mode;
                                lvView.Title = ThemeUtils.GetLabel(lvPageModel.LabelID);
                                lvView.PrePageCode = PageCode;
                                lvView.PageCode = lvPageModel.Code;
                                lvView.HeaderTitle = ThemeUtils.GetLabel(lvPageModel.LabelID);

                                await Navigation.PushAsync(lvView);
                            }
                        }

                    }
                }
                else
                {
                    // Same creation and push steps as the logged-in branch, without the login
                    // check.
                    Assembly assembly = typeof(AbsPage).GetTypeInfo().Assembly;
                    Type lvType = assembly.GetType(lvPageModel.ClassName);

                    if (mode == PagePushMode.PushModalAsync)
                    {
                        if (Navigation.ModalStack.Count == 0 || (Navigation.ModalStack.Last().GetType() != lvType))
                        {
                            AbsPage lvView = (AbsPage)Activator.CreateInstance(lvType, argumentInfo);
                            lvView.PushMode = mode;
                            lvView.Title = ThemeUtils.GetLabel(lvPageModel.LabelID);
                            lvView.PrePageCode = PageCode;
                            lvView.PageCode = lvPageModel.Code;
                            lvView.HeaderTitle = ThemeUtils.GetLabel(lvPageModel.LabelID);

                            await Navigation.PushModalAsync(lvView);
                        }
                    }
                    else if (mode == PagePushMode.PushAsync)
                    {
                        if (Navigation.NavigationStack.Count == 0 || (Navigation.NavigationStack.Last().GetType() != lvType))
                        {
                            AbsPage lvView = (AbsPage)Activator.CreateInstance(lvType, argumentInfo);
                            lvView.PushMode = mode;
                            lvView.Title = ThemeUtils.GetLabel(lvPageModel.LabelID);
                            lvView.PrePageCode = PageCode;
                            lvView.PageCode = lvPageModel.Code;
                            lvView.HeaderTitle = ThemeUtils.GetLabel(lvPageModel.LabelID);

                            await Navigation.PushAsync(lvView);
                        }
                    }
                }
            }
        }

        // Message dialog
        protected async Task<bool> DisplayConfirmAlert(string pTitle, string pMessage, string pAccept, string pCancel)
        {
            return await DisplayAlert(pTitle, pMessage, pAccept, pCancel);
        }

        /// <summary>
        /// Shows a localized label for each enum value and maps the chosen label back to its value
        /// by position. Returns null when the sheet is dismissed or cancelled. If two values share
        /// a label, First returns the earlier one.
        /// </summary>
        protected async Task<System.Enum> DisplayToolSheet(string title, string cancel, string destruction, params System.Enum[] buttons)
        {
            var values = new string[buttons.Length];
            for (var i = 0; i < buttons.Length; i++)
            {
                values[i] = ThemeUtils.GetLabel(buttons[i].GetLabelID());
            }
            var selectitem = await DisplayActionSheet(title, cancel, destruction, values);
            // cancel is compared exactly as passed, while the button texts were localized.
            if (String.IsNullOrEmpty(selectitem) || selectitem == cancel)
                return null;

            var index = values.Select((item, i) => new { Item = item, Index = i })
                .First(x => x.Item == selectitem)
                .Index;

            return buttons[index];
        }

        /// <summary>
        /// Same mapping as the enum overload, with each item's Display passed through
        /// ThemeUtils.GetLabel.
        /// </summary>
        protected async Task<PickerItem> DisplayToolSheet(string title, string cancel, string destruction, params PickerItem[] buttons)
        {
            var values = new string[buttons.Length];
            for (var i = 0; i < buttons.Length; i++)
            {
                values[i] = ThemeUtils.GetLabel(buttons[i].Display);
            }
            var selectitem = await DisplayActionSheet(title, cancel, destruction, values);
            if (String.IsNullOrEmpty(selectitem) || selectitem == cancel)
                return null;

            var index = values.Select((item, i) => new { Item = item, Index = i })
                .First(x => x.Item == selectitem)
                .Index;

            return buttons[index];
        }

        // Loading
        protected ActivityIndicator CreateLoadingIndicator()
        {
            // Requests 30 by 30 at scale 2. It is black on iOS and uses the default colour on the
            // other platforms.
            var lvIndicator = new ActivityIndicator()
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,

                Scale = 2,
                Color = Device.OnPlatform<Color>(Color.Black, Color.Default, Color.Default),
            };

            // Both visibility and spinning follow IsLoading on the page's BindingContext, so the
            // view model drives the indicator.
            lvIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsLoading");
            lvIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            return lvIndicator;
        }

        /// <summary>
        /// Wraps the current Content in an XFGrid with an overlay panel. The ViewId marker lets a
        /// repeat call recognise the wrapper and do nothing. The panel is added after the page
        /// content in the same grid cell, so it covers the page when visible.
        /// </summary>
        protected void ShowProgressDialog()
        {
            View lvView = Content;
            bool isUse = false;
            if (lvView is XFGrid)
            {
                if (((XFGrid)lvView).ViewId.Equals("ShowProgressDialog"))
                {
                    isUse = true;
                }
            }

            if (!isUse)
            {
                XFGrid lvMainWorkingGrid = new XFGrid();
                lvMainWorkingGrid.Children.Add(lvView);

                // Star, Auto, Star rows centre the indicator vertically in the middle row.
                Grid panel = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    },
                    BackgroundColor = Color.FromHex("#64FFE0B2"),
                    Padding = new Thickness(50),
                };

                // The overlay shows only while IsWorking on the BindingContext is true; the
                // indicator inside is always running.
                panel.SetBinding(Grid.IsVisibleProperty, "IsWorking");

                ActivityIndicator lvIndicator = new ActivityIndicator()
                {
                    IsEnabled = true,
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsRunning = true,
                    Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                };

                panel.Children.Add(lvIndicator, 0, 1);

                lvMainWorkingGrid.Children.Add(panel);

                lvMainWorkingGrid.ViewId = "ShowProgressDialog";

                Content = lvMainWorkingGrid;
            }
        }

        /// <summary>
        /// Unsubscribing first means repeat calls leave a single subscription for this page.
        /// </summary>
        protected void AddMessengerCenter()
        {
            Messenger.Unsubscribe<BaseMessageModel>(this);
            Messenger.Subscribe<BaseMessageModel>(this, RefreshByMessenger);
        }


        /// <summary>
        /// Only CHANGE_ACCOUNT_CATEGORY is handled, by re-reading the header colour from
        /// ThemeUtils. An override that skips base loses this recolouring.
        /// </summary>
        protected virtual void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
        {
            RefreshMessageType lvRType = pMessageModel.MessageType;

            switch (lvRType)
            {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    mvPageHeader.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;
            }
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void OnTabNavigationChange(ArgumentInfo pArgumentInfo) { }
    }
}
