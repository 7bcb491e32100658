/*
 * Signs a user in from a user name and password. The password is encrypted before it is passed to
 * LoginAction, and the reply arrives at RequsetCallBack. On success, the callback records the
 * auto-login choice, either saves "name|encrypted password" or saves an empty string under one
 * shared key, shows the bulletin info, and then navigates. IsLogging and IsBusy guard against
 * overlapping attempts, and both are cleared when a LoginRespModel arrives.
 * OperationLayoutIsVisible and ActivityLayoutIsVisible swap the form and the spinner while a
 * request is pending.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Interface;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Login
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// The form starts visible with the spinner hidden and no attempt in progress.
        /// </summary>
        public LoginViewModel()
        {
            IsLogging = false;
            OperationLayoutIsVisible = true;
            ActivityLayoutIsVisible = false;
        }

        /// <summary>
        /// Chooses where a successful login goes: true replaces the app's main page, false finishes
        /// only the current page.
        /// </summary>
        private bool _isBackMainPage;
        public bool IsBackMainPage
        {
            get
            {
                return _isBackMainPage;
            }
            set
            {
                SetProperty(ref _isBackMainPage, value);
            }
        }

        private bool _operationLayoutIsVisiblel;
        public bool OperationLayoutIsVisible
        {
            get
            {
                return _operationLayoutIsVisiblel;
            }
            set
            {
                SetProperty(ref _operationLayoutIsVisiblel, value);
            }
        }

        private bool _activityLayoutIsVisible;
        public bool ActivityLayoutIsVisible
        {
            get
            {
                return _activityLayoutIsVisible;
            }
            set
            {
                SetProperty(ref _activityLayoutIsVisible, value);
            }
        }

        /// <summary>
        /// Read only after a successful reply, where it decides whether credentials are stored for
        /// automatic login.
        /// </summary>
        private bool _autoLoginIsChecked;
        public bool AutoLoginIsChecked
        {
            get
            {
                return _autoLoginIsChecked;
            }
            set
            {
                SetProperty(ref _autoLoginIsChecked, value);
            }
        }

        /// <summary>
        /// Set before the request is sent and cleared as soon as a LoginRespModel arrives, whether
        /// or not the login succeeded.
        /// </summary>
        private bool _isLogging;
        public bool IsLogging
        {
            get
            {
                return _isLogging;
            }
            set
            {
                SetProperty(ref _isLogging, value);
            }
        }


        private string _loginUserName;
        public string LoginUserName
        {
            get
            {
                return _loginUserName;
            }
            set
            {
                SetProperty(ref _loginUserName, value);
            }
        }

        private string _loginUserPwd;
        public string LoginUserPwd
        {
            get
            {
                return _loginUserPwd;
            }
            set
            {
                SetProperty(ref _loginUserPwd, value);
            }
        }

        #region LoginCommond
        private Command _loginCommand;
        public Command LoginCommand
        {
            get
            {
                return _loginCommand ?? (_loginCommand = new Command(async () =>
                    await ExecuteLoginCommand(), () => !IsBusy));
            }
        }

        private async Task ExecuteLoginCommand()
        {
            LoginCommand.ChangeCanExecute();

            // Nothing happens while an attempt is running or if either field is null, empty or
            // whitespace.
            if (!IsLogging && !string.IsNullOrWhiteSpace(LoginUserName) && !string.IsNullOrWhiteSpace(LoginUserPwd))
            {
                IsLogging = true;
                OperationLayoutIsVisible = false;
                ActivityLayoutIsVisible = true;

                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                // LoginAction receives the user name and the encrypted password, never the plain
                // one.
                LoginAction(LoginUserName, App.GetInstance().Encrypt(LoginUserPwd));
            }
        }
        #endregion

        protected override async void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            // Only login replies are handled here; any other type passes through the base call
            // only.
            if (model is LoginRespModel)
            {
                IsLogging = false;
                LoginRespModel respModel = model as LoginRespModel;
                if (respModel != null && respModel.IsSuccess)
                {
                    RuntimeData.GetInstance().IsPreFillLogin = false;
                    RuntimeData.GetInstance().SetAutoLogin(AutoLoginIsChecked);

                    // With the box checked, a user "trader1" whose encrypted password is E gives
                    // "trader1|E"; unchecked gives an empty string, which is saved under the same
                    // "auto_ac" key.
                    string autoLogin = AutoLoginIsChecked ? LoginUserName + "|" + App.GetInstance().Encrypt(LoginUserPwd) : "";
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("auto_ac", autoLogin);

                    DisplayAlertBulletinInfo(respModel.BulletinInfo);

                    if (IsBackMainPage)
                    {
                        App.GetInstance().SetMainPage();
                    }
                    else
                    {
                        await CurrentPage.OnPageFinish();
                    }

                    // This runs only after the navigation above, and only on success.
                    OtherActionAfterLoginSuccess();
                }

                // Restores the form, hides the spinner and clears IsBusy for both outcomes, then
                // re-queries the command so the button re-enables.
                OperationLayoutIsVisible = true;
                ActivityLayoutIsVisible = false;
                IsBusy = false;

                LoginCommand.ChangeCanExecute();
            }
        }
    }
}
