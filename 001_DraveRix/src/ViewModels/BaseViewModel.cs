/*
 * Base view model holding the bindable state that pages share: busy, refreshing and
 * navigation-lock flags, empty/error placeholder text, title and label fields. RunTask wraps an
 * awaited task, sets IsBusy and CanNavigate around it, and reports a failure through an alert on
 * CurrentPage. The login, device-registration, favorites, promotion and bulletin-read helpers each
 * build a request model and hand it to the ServicesDispatcher singleton. Only the login request is
 * sent with RequsetCallBack as its callback. That callback toasts errors or, on an invalid
 * session, shows a login prompt on the main thread. Two static App flags keep that prompt from
 * being shown twice.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.Services;
using DraveRix.Models.ReqModel;
using DraveRix.Pages;
using DraveRix.Utils;
using Rg.Plugins.Popup.Services;
using DraveRix.Interface.Device;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Runtime;

namespace DraveRix.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        public BaseViewModel()
        {
        }



        #region Properties

        public INavigation Navigation { set; get; }

        /// <summary>
        /// The default does no work and returns an already completed task. Subclasses can override
        /// it to load data from the arguments passed in.
        /// </summary>
        internal virtual Task Initialize(params object[] args)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// RunTask's error alert, the invalid-session prompt and DisplayAlertBulletinInfo all show
        /// their dialogs on this page. RunTask dereferences it without a null check, so it must be
        /// set before an error can reach the alert.
        /// </summary>
        public AbsPage CurrentPage
        {
            set
            {
                SetProperty(ref _currentPage, value);
            }
            get
            {
                return _currentPage;
            }
        }
        private AbsPage _currentPage;

        /// <summary>
        /// Each of these name constants matches its property's name, so the explicit notification
        /// raised by the setter names the right binding.
        /// </summary>
        public const string TitlePropertyName = "Title";
        private string title = string.Empty;
        public string Title
        {
            set
            {
                SetProperty(ref title, value, TitlePropertyName);
            }
            get
            {
                return title;
            }
        }

        public const string LabelIDPropertyName = "LabelID";
        private string mvLabelID = string.Empty;
        public string LabelID
        {
            set { SetProperty(ref mvLabelID, value, LabelIDPropertyName); }
            get { return mvLabelID; }
        }
        public const string ImageFilePropertyName = "ImageFile";
        private string mvImageFile = string.Empty;
        public string ImageFile
        {
            set { SetProperty(ref mvImageFile, value, ImageFilePropertyName); }
            get { return mvImageFile; }
        }

        /// <summary>
        /// The setter also sets IsNotBusy to the opposite value, so the two always stay inverse;
        /// for example, IsBusy = true makes IsNotBusy false.
        /// </summary>
        public bool IsBusy
        {
            set
            {
                SetProperty(ref _isBusy, value);
                IsNotBusy = !value;
            }

            get
            {
                return _isBusy;
            }
        }
        private bool _isBusy;

        public bool IsRefreshing
        {
            set
            {
                SetProperty(ref _isRefreshing, value);
            }
            get
            {
                return _isRefreshing;
            }
        }
        private bool _isRefreshing;


        /// <summary>
        /// The setter is private, so this value changes only through IsBusy. It starts at true to
        /// match IsBusy's initial false.
        /// </summary>
        public bool IsNotBusy
        {
            private set { SetProperty(ref isNotBusy, value); }
            get { return isNotBusy; }
        }
        private bool isNotBusy = true;


        private bool _canNavigate = true;
        /// <summary>
        /// RunTask sets this to false while a task runs with lockNavigation on, and back to true
        /// when it finishes.
        /// </summary>
        public bool CanNavigate
        {
            get
            {
                return _canNavigate;
            }
            set
            {
                SetProperty(ref _canNavigate, value);

            }
        }

        /// <summary>
        /// Returns a predicate that ignores its argument and reads CanNavigate at call time, not
        /// when the delegate was fetched.
        /// </summary>
        public Func<object, bool> AllowNavigation
        {
            get
            {
                return ShouldAllowNavigation;
            }

        }

        bool ShouldAllowNavigation(object arg)
        {
            return CanNavigate;
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Runs a task with the busy flag set. Returns at once if the token is already cancelled. A
        /// TaskCanceledException is swallowed, and the busy flag and navigation lock are cleared.
        /// </summary>
        protected async Task RunTask(Task task, bool handleException = true, bool lockNavigation = true, CancellationTokenSource token = null, [CallerMemberName] string caller = "")
        {
            // The token is checked only here, before anything changes. A cancelled token leaves
            // IsBusy and CanNavigate untouched.
            if (token != null && token.IsCancellationRequested)
            {
                return;
            }

            // Failures are kept here so the alert-or-rethrow decision below is made in one place
            // for both catch blocks.
            Exception exception = null;

            try
            {
                UpdateIsBusy(true, lockNavigation);
                await task;
                // On success this also sets CanNavigate back to true.
                UpdateIsBusy(false, false);

            }
            catch (TaskCanceledException)
            {
                UpdateIsBusy(false, false);
            }
            catch (AggregateException ex)
            {
                // The aggregate is unwrapped down to its innermost exception. For example,
                // Aggregate → HttpRequestException → SocketException yields the SocketException,
                // whose message the alert then shows.
                var innerException = ex.InnerException;
                while (innerException.InnerException != null)
                    innerException = innerException.InnerException;

                exception = innerException;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                if (handleException)
                {
                    // The alert shows the message of the exception's inner exception if it has
                    // one, otherwise its own message. The busy reset below runs only after the
                    // user dismisses this alert.
                    await CurrentPage.DisplayAlert("Error", (exception.InnerException ?? exception).Message, "OK");
                }
                else
                {
                    // With handleException false, the exception propagates to the caller from
                    // here, before the busy update below.
                    throw exception;
                }

                UpdateIsBusy(false, false);

            }

        }

        /// <summary>
        /// Both flags are set together, and CanNavigate is the inverse of lockNavigation. So (true,
        /// true) marks the page busy and locks navigation, while (false, false) clears busy and
        /// unlocks it.
        /// </summary>
        void UpdateIsBusy(bool isBusy, bool lockNavigation = true)
        {
            IsBusy = isBusy;
            CanNavigate = !lockNavigation;
        }

        /// <summary>
        /// Shared response callback. A null model shows a localized unknown-error toast. A failed
        /// model with InvalidSession leads to a login prompt, and any other failure toasts its
        /// message when it is not blank. A successful model does nothing here; overrides call this
        /// first and then read their own data.
        /// </summary>
        protected virtual void RequsetCallBack(AbsRespModel model)
        {
            if (model == null)
            {
                var str = ThemeUtils.GetLabel("LabelUnKnowError");
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(str);

                return;
            }
            if (!model.IsSuccess)
            {
                if (model.ResponseStatus == Enums.String.ResponseStatus.InvalidSession)
                {
                    // The prompt and the page navigation are posted to the main thread. Meanwhile
                    // the callback itself returns at once.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (CurrentPage != null)
                        {
                            if (CurrentPage.IsAppearing)//防止两个接口同时返回invalidsession
                            {
                                // svIsLoginShow is set once the user agrees to log in, so any
                                // later invalid-session response is ignored. svLoginPopupAlert is
                                // true only while the prompt is open, so a second response
                                // arriving meanwhile returns here.
                                if (App.svIsLoginShow)
                                {
                                    return;
                                }
                                if (App.svLoginPopupAlert)
                                {
                                    return;
                                }
                                //显示弹框
                                App.svLoginPopupAlert = true;
                                var isAgree = await CurrentPage.DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));

                                App.svLoginPopupAlert = false;

                                // Both answers open the login page; only agreeing marks it as
                                // shown for later responses.
                                if (isAgree)
                                {
                                    await CurrentPage.OnLoginPageStart();
                                    App.svIsLoginShow = true;
                                }
                                else
                                {
                                    await CurrentPage.OnLoginPageStart();
                                }
                            }
                        }
                    });

                    // This return keeps the invalid-session case out of the generic toast branch
                    // below.
                    return;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(model.Message))
                    {
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(model.Message);
                    }
                }
            }

        }

        #endregion


        #region 绑定

        /// <summary>
        /// Plain bindable flags and texts for an empty-state or error view. This class never sets
        /// them itself.
        /// </summary>
        public bool IsEmpty
        {
            set
            {
                SetProperty(ref _isEmpty, value);
            }

            get
            {
                return _isEmpty;
            }
        }
        private bool _isEmpty;


        public bool IsError
        {
            set
            {
                SetProperty(ref _isError, value);
            }

            get
            {
                return _isError;
            }
        }
        private bool _isError;

        public string EmptyNoticeText
        {
            set
            {
                SetProperty(ref _emptyNoticeText, value);
            }

            get
            {
                return _emptyNoticeText;
            }
        }
        private string _emptyNoticeText;

        public string EmptyButtonText
        {
            set
            {
                SetProperty(ref _emptyButtonText, value);
            }

            get
            {
                return _emptyButtonText;
            }
        }
        private string _emptyButtonText;
        #endregion


        #region list带条数footerView

        /// <summary>
        /// Builds a record-count footer. A count of 0 gives the no-record label alone, and 1 gives
        /// "1 " followed by the singular label. Any other value, for example 5, gives "5 " followed
        /// by the plural label.
        /// </summary>
        protected string GetFooterText(int pCount)
        {
            if (pCount == 0)
            {
                return Theme.ThemeUtils.GetLabel("LabelNoRecord");
            }
            else if (pCount == 1)
            {
                return pCount + " " + Theme.ThemeUtils.GetLabel("LabelRecord");
            }
            else
            {
                return pCount + " " + Theme.ThemeUtils.GetLabel("LabelRecords");
            }
        }
        #endregion

        /// <summary>
        /// The returned task is not awaited, so the catch covers only exceptions raised while the
        /// call starts, not a failure the task later ends with.
        /// </summary>
        protected void DimissLoadingPopup()
        {
            try
            {
                PopupNavigation.PopAsync(true);
            }
            catch (Exception)
            {
              
            }
        }

        #region 登录
        /// <summary>
        /// Builds a login POST from the credentials, device name and id, current language and the
        /// app's consumer id and secret. The response goes to RequsetCallBack; being virtual, that
        /// call reaches a subclass override if there is one.
        /// </summary>
        protected void LoginAction(string pLoginUserName, string pLoginUserPwd)
        {
            var loginReqModel = new LoginReqModel();
            loginReqModel.Username = pLoginUserName;
            loginReqModel.Userpwd = pLoginUserPwd;
            loginReqModel.Device = DependencyService.Get<IDevice>().Name;
            loginReqModel.DeviceID = DependencyService.Get<IDevice>().Id;
            loginReqModel.Language = ThemeUtils.GetCurrentLanguage();
            loginReqModel.ConsumerID = App.GetInstance().GetConsumerID();
            loginReqModel.ConsumerSecret = App.GetInstance().GetConsumerSecret();
            loginReqModel.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(loginReqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Runs follow-up requests after a login succeeds: device registration first, then
        /// favorites. Both are sent with no callback, so nothing here waits for or reads their
        /// results.
        /// </summary>
        protected void OtherActionAfterLoginSuccess()
        {
            //1. Register device
            RegisterDevice();

            //load favorite stocks
            LoadFavoriteStocks();
        }

        #region register device
        private void RegisterDevice()
        {
            // Registration is skipped when no notification token has been stored, since the empty
            // default then fails the check below.
            var NotificationToken = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("NotificationToken", "");

            if (!string.IsNullOrWhiteSpace(NotificationToken))
            {
                var model = new RegisterDeviceReqModel();

                model.UserID = LoginManager.GetInstance().UserID;
                model.NotificationType = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("NotificationType", "");
                model.NotificationToken = NotificationToken;
                model.NotificationModel = DependencyService.Get<IDevice>().Name;
                model.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Post;
                ServicesDispatcher.GetInstance().SendRequest(model, null, ParserMode.Json);
            }
        }


        #endregion

        #region load favorite stock 

        /// <summary>
        /// Requests the watchlist for the logged-in user by template and category, so LoginManager
        /// must already hold a UserID.
        /// </summary>
        private void LoadFavoriteStocks()
        {
            var model = new FavoriteStockReqModel();
            model.Language = ThemeUtils.GetCurrentLanguage();

            model.Template = Enums.String.ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            model.UserID = Runtime.LoginManager.GetInstance().UserID;
            model.Category = Enums.String.ReqOrRespArgType.WATCHLIST_CATEGORY_B.GetStringValue();
            model.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(model, null, ParserMode.Json);
        }

        #endregion

        #region query promotionIsAgree
        /// <summary>
        /// Sends a GET for one fixed promotion id with no callback, so the reply is not read here.
        /// </summary>
        private void QueryPromotionIsAgree()
        {
            var model = new QueryPromotionReqModel();
            model.PromotionID = "prinebex_promotion";
            model.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(model, null, ParserMode.Json);
        }


        #endregion

        #endregion


        #region 公告

        /// <summary>
        /// As async void, callers cannot await this method or catch its exceptions. Nothing is
        /// shown, and nothing is marked read, when the bulletin or page is null or the body is
        /// blank after HTML is stripped.
        /// </summary>
        protected async void DisplayAlertBulletinInfo(BulletinInfoMode pBulletinInfo)
        {
            if (pBulletinInfo != null)
            {
                if (CurrentPage != null)
                {
                    var bulletinMessage = Utility.ClearHtml(pBulletinInfo.Body);

                    if (!string.IsNullOrWhiteSpace(bulletinMessage))
                    {

                        await CurrentPage.DisplayAlert(pBulletinInfo.Title, bulletinMessage, Theme.ThemeUtils.GetLabel("AlertDetermine"));
                        // The read status is posted only after the user dismisses the alert.
                        UpdateBulletinReadStatusAction(pBulletinInfo.BulletinID);
                    }

                }

            }
        }

        /// <summary>
        /// Marks a bulletin as read by posting its id with Read set to "Y".
        /// </summary>
        private void UpdateBulletinReadStatusAction(string pBulletinID)
        {
            var model = new BulletinReadStatusReqModel();
            model.BulletinID = pBulletinID;
            model.Read = "Y";
            model.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(model, null, ParserMode.Json);
        }
        #endregion


    }
}
