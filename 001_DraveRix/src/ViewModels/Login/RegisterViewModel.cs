/*
 * Drives a registration form that, on success, immediately logs in with the same credentials.
 * RegisterCommand hides the form and shows an activity layout. RegisterAction then posts the
 * username, both passwords encrypted through App.svInstance, the promotion choice and the app's
 * consumer credentials. RequsetCallBack handles both the register and the login responses: a
 * failed registration alerts and restores the form, a successful one starts LoginAction, and the
 * login result either opens the main page or leaves the screen.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Login
{
    public class RegisterViewModel : BaseViewModel
    {
        #region -- Private fields --
        /// <summary>
        /// OperationLayoutIsVisible and ActivityLayoutIsVisible are set as opposites everywhere in
        /// this class.
        /// </summary>
        private bool _operationLayoutIsVisible;
        private bool _logingIsVisible;
        private bool _activityLayoutIsVisible;
        #endregion

        #region -- Fields and constructor --
        /// <summary>
        /// Cleared when a submission starts and set again only when registration fails.
        /// </summary>
        private bool _isRegisterEnable;
        private bool _allowPromotion;
        private string _registerUserName;
        private string _registerUserPwd;
        private string _registerConfirmPwd;

        /// <summary>
        /// Constructor
        /// </summary>
        public RegisterViewModel()
        {
            // Initial state shows the form with no activity layout.
            OperationLayoutIsVisible = true;
            ActivityLayoutIsVisible = false;
            LogingIsVisible = false;
            IsRegisterEnable = true;
        }
        #endregion

        #region -- Public properties --
        /// <summary>
        /// Wether operation layout is visible
        /// <summary>
        public bool OperationLayoutIsVisible
        {
            set
            {
                SetProperty(ref _operationLayoutIsVisible, value);
            }
            get
            {
                return _operationLayoutIsVisible;
            }
        }

        /// <summary>
        /// Wether is Loging
        /// <summary>
        public bool LogingIsVisible
        {
            set
            {
                SetProperty(ref _logingIsVisible, value);
            }
            get
            {
                return _logingIsVisible;
            }
        }

        /// <summary>
        /// Wether activiy layout is visible
        /// <summary>
        public bool ActivityLayoutIsVisible
        {
            set
            {
                SetProperty(ref _activityLayoutIsVisible, value);
            }
            get
            {
                return _activityLayoutIsVisible;
            }
        }

        /// <summary>
        /// Wether register button is Enable
        /// <summary>
        public bool IsRegisterEnable
        {
            set
            {
                SetProperty(ref _isRegisterEnable, value);
            }
            get
            {
                return _isRegisterEnable;
            }
        }

        /// <summary>
        /// Wether allow promotion info
        /// </summary>
        public bool AllowPromotion
        {
            set
            {
                SetProperty(ref _allowPromotion, value);
            }
            get
            {
                return _allowPromotion;
            }
        }

        /// <summary>
        /// User name for register
        /// </summary>
        public string RegisterUserName
        {
            set
            {
                SetProperty(ref _registerUserName, value);
            }
            get
            {
                return _registerUserName;
            }
        }

        /// <summary>
        /// User password for register
        /// </summary>
        public string RegisterUserPwd
        {
            set
            {
                SetProperty(ref _registerUserPwd, value);
            }
            get
            {
                return _registerUserPwd;
            }
        }

        /// <summary>
        /// Confirm password for register
        /// </summary>
        public string RegisterConfirmPwd
        {
            set
            {
                SetProperty(ref _registerConfirmPwd, value);
            }
            get
            {
                return _registerConfirmPwd;
            }
        }
        #endregion

        #region -- Public Commands --
        Command _registerCommand;
        public Command RegisterCommand
        {
            get { return _registerCommand ?? (_registerCommand = new Command(async () => await ExecuteRegisterCommand(), () => { return !IsBusy; })); }
        }

        /// <summary>
        /// Execute register
        /// <summary>
        async Task ExecuteRegisterCommand()
        {
            RegisterCommand.ChangeCanExecute();
            // IsRegisterEnable blocks repeated taps, because the command's enabled state only
            // refreshes when ChangeCanExecute is called.
            if (IsRegisterEnable)
            {
                IsRegisterEnable = false;
                OperationLayoutIsVisible = false;
                ActivityLayoutIsVisible = true;
                RegisterAction();
            }

        }
        #endregion

        #region -- Private Helpers --
        void RegisterAction()
        {
            // IsBusy is cleared in the register branch of RequsetCallBack.
            if (IsBusy)
                return;

            IsBusy = true;

            RegisterReqModel reqModel = new RegisterReqModel();
            reqModel.Username = RegisterUserName;
            // Both password fields are encrypted separately and sent as Userpwd and Confirm; this
            // class does not compare them.
            reqModel.Userpwd = App.svInstance.Encrypt(RegisterUserPwd);
            reqModel.Confirm = App.svInstance.Encrypt(RegisterConfirmPwd);
            // Promotion is sent as "Y" or "N".
            reqModel.Promotion = AllowPromotion ? "Y" : "N";
            reqModel.ConsumerID = App.GetInstance().GetConsumerID();
            reqModel.ConsumerSecret = App.GetInstance().GetConsumerSecret();
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack, ParserMode.Json);
        }

        protected override async void RequsetCallBack(AbsRespModel model)
        {
            if (model is RegisterRespModel)
            {
                RegisterRespModel registerRespModel = model as RegisterRespModel;
                // A LoginRespModel that arrives at this callback is handled in the second branch
                // below.
                if (registerRespModel != null && registerRespModel.IsSuccess)
                {
                    LogingIsVisible = true;
                    // The login request re-encrypts the plain password field rather than reusing
                    // the request value; LogingIsVisible is reset only if registration fails.
                    LoginAction(RegisterUserName, App.svInstance.Encrypt(RegisterUserPwd));
                }
                else
                {
                    // The alert is awaited, so the form is restored only after the user dismisses
                    // it.
                    await ((Page)CurrentPage).DisplayAlert(ThemeUtils.GetLabel("TitleError"), registerRespModel.Message, ThemeUtils.GetLabel("LabelConfirm"));
                    IsRegisterEnable = true;
                    OperationLayoutIsVisible = true;
                    ActivityLayoutIsVisible = false;
                    LogingIsVisible = false;
                }
                // This runs after either branch; on failure it waits for the alert, so
                // RegisterCommand stays disabled until then.
                IsBusy = false;
                RegisterCommand.ChangeCanExecute();
            }
            if (model is LoginRespModel)
            {
                LoginRespModel loginRespModel = model as LoginRespModel;
                if (loginRespModel.IsSuccess)
                {
                    DisplayAlertBulletinInfo(loginRespModel.BulletinInfo);
                    App.GetInstance().SetMainPage();
                    OtherActionAfterLoginSuccess();
                }
                else
                {
                    // If LoginManager still reports a session after a failed login, the stored
                    // cookie and user are cleared and the page "800002" is pushed modally. Without
                    // a session, the current page is closed.
                    if (LoginManager.GetInstance().IsLogin())
                    {
                        LoginManager.GetInstance().Cookie = null;
                        LoginManager.GetInstance().CurrentUser = null;
                        await CurrentPage.OnPageStart("800002", new ArgumentInfo(true), DraveRix.Enums.PagePushMode.PushModalAsync);
                    }
                    else
                        await CurrentPage.OnPageFinish();
                }
            }
        }
        #endregion
    }
}
