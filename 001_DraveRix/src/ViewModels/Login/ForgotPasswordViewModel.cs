/*
 * Runs a two-step password reset: first it sends the entered email with the UI language to request
 * a verification code, then it sends that code together with the new password and its
 * confirmation, both encrypted. The view binds to the enable and visibility flags, which lock the
 * inputs and show a spinner while a request is pending. Both requests go through
 * ServicesDispatcher with RequsetCallBack as the reply handler, which tells the two replies apart
 * by response type. IsBusy gates the code request and IsResetPwdBusy gates the reset request, and
 * each flag is cleared only when its own reply arrives.
 */
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Login
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Starting state: the email entry is editable, the reset section is hidden, the spinner is
        /// off and the confirm button is enabled.
        /// </summary>
        public ForgotPasswordViewModel()
        {
            EntryEmailIsEnabled = true;
            OperationLayoutIsVisible = false;
            ActivityLayoutIsVisible = false;
            ConfirmBtnIsEnabled = true;
        }

        /// <summary>
        /// Disabled as soon as a code is requested and re-enabled only when that request fails, so
        /// after a successful request the email stays fixed for the reset step.
        /// </summary>
        private bool _entryEmailIsEnabled;
        public bool EntryEmailIsEnabled
        {
            get
            {
                return _entryEmailIsEnabled;
            }
            set
            {
                SetProperty(ref _entryEmailIsEnabled, value);
            }
        }

        private bool _confirmBtnIsEnabled;
        public bool ConfirmBtnIsEnabled
        {
            get
            {
                return _confirmBtnIsEnabled;
            }
            set
            {
                SetProperty(ref _confirmBtnIsEnabled, value);
            }
        }

        /// <summary>
        /// Shows the code and new-password section; it turns on after a successful code request and
        /// is kept on after every reset reply so the user can retry.
        /// </summary>
        private bool _operationLayoutIsVisible;
        public bool OperationLayoutIsVisible
        {
            get
            {
                return _operationLayoutIsVisible;
            }
            set
            {
                SetProperty(ref _operationLayoutIsVisible, value);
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

        #region Email

        private string _emailText;
        public string EmailText
        {
            get
            {
                return _emailText;
            }
            set
            {
                SetProperty(ref _emailText, value);

            }
        }

        #endregion

        #region GetCaptcha

        private Command _getCaptchaCommand;
        public Command GetCaptchaCommand
        {
            get
            {
                // The command is built on first access and cached; its can-execute predicate reads
                // IsBusy, but the button only re-checks it when ChangeCanExecute is called.
                return _getCaptchaCommand ?? (_getCaptchaCommand = new Command(async () =>
                    await ExecuteGetCaptchaCommand(), () => !IsBusy));
            }
        }

        private async Task ExecuteGetCaptchaCommand()
        {
            GetCaptchaCommand.ChangeCanExecute();

            // A null, empty or whitespace email does nothing: no flags change and no request is
            // sent.
            if (!string.IsNullOrWhiteSpace(EmailText))
            {
                EntryEmailIsEnabled = false;
                ConfirmBtnIsEnabled = false;
                ActivityLayoutIsVisible = true;

                GetCaptchaAction();
            }
        }

        private void GetCaptchaAction()
        {
            // IsBusy is cleared only in the ForgetPasswordRespModel branch of RequsetCallBack, so
            // no second code request can be sent until the first reply arrives.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            ForgetPasswordReqModel reqModel = new ForgetPasswordReqModel();
            reqModel.Email = EmailText;
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;

            // The reply comes back through RequsetCallBack, which checks its type to pick the
            // matching branch.
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), Models.ParserMode.Json);
        }

        #endregion

        #region ResetPassword

        private string _captchaText;
        public string CaptchaText
        {
            get
            {
                return _captchaText;
            }
            set
            {
                SetProperty(ref _captchaText, value);

            }
        }

        private string _passwordText;
        public string PasswordText
        {
            get
            {
                return _passwordText;
            }
            set
            {
                SetProperty(ref _passwordText, value);
            }
        }

        private string _confirmPwdText;
        public string ConfirmPwdText
        {
            get
            {
                return _confirmPwdText;
            }
            set
            {
                SetProperty(ref _confirmPwdText, value);
            }
        }

        /// <summary>
        /// A separate flag from IsBusy, so the reset request is gated independently of the code
        /// request.
        /// </summary>
        private bool _isResetPwdBusy = false;
        public bool IsResetPwdBusy
        {
            get
            {
                return _isResetPwdBusy;
            }
            set
            {
                SetProperty(ref _isResetPwdBusy, value);
            }
        }

        private Command _resetPasswordCommand;
        public Command ResetPasswordCommand
        {
            get
            {
                return _resetPasswordCommand ?? (_resetPasswordCommand = new Command(async () =>
                    await ExecuteResetPasswordCommand(), () => !IsResetPwdBusy));
            }
        }

        private async Task ExecuteResetPasswordCommand()
        {
            ResetPasswordCommand.ChangeCanExecute();

            // All three fields must be non-blank; if any is missing, nothing changes and nothing
            // is sent.
            if (!string.IsNullOrWhiteSpace(CaptchaText) && !string.IsNullOrWhiteSpace(PasswordText) && !string.IsNullOrWhiteSpace(ConfirmPwdText))
            {
                ConfirmBtnIsEnabled = false;
                OperationLayoutIsVisible = true;
                ActivityLayoutIsVisible = true;

                ResetPasswordAction();
            }
        }

        private void ResetPasswordAction()
        {
            if (IsResetPwdBusy)
            {
                return;
            }

            IsResetPwdBusy = true;

            ResetPasswordReqModel reqModel = new ResetPasswordReqModel();
            reqModel.Code = CaptchaText;
            // Each password is encrypted separately through App before it goes into the request,
            // so the plain text is never placed in the request model.
            reqModel.NewPassword = App.GetInstance().Encrypt(PasswordText);
            reqModel.ConfirmPassword = App.GetInstance().Encrypt(ConfirmPwdText);
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;

            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), Models.ParserMode.Json);
        }

        #endregion

        /// <summary>
        /// Handles the replies to both requests; a model of neither response type passes through
        /// the base call only.
        /// </summary>
        protected override async void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);

            if (model is ForgetPasswordRespModel)
            {
                ForgetPasswordRespModel respModel = (ForgetPasswordRespModel)model;
                if (respModel != null)
                {
                    // On success the reset section is shown; on failure the email entry is
                    // unlocked and the section hidden so the user can correct the email and ask
                    // again.
                    if (respModel.IsSuccess)
                    {
                        OperationLayoutIsVisible = true;
                    }
                    else
                    {
                        EntryEmailIsEnabled = true;
                        OperationLayoutIsVisible = false;
                    }
                }

                // These run for both outcomes, then ChangeCanExecute makes the code button re-read
                // the now-cleared IsBusy.
                ConfirmBtnIsEnabled = true;
                ActivityLayoutIsVisible = false;
                IsBusy = false;

                GetCaptchaCommand.ChangeCanExecute();
            }

            if (model is ResetPasswordRespModel)
            {
                ResetPasswordRespModel respModel = (ResetPasswordRespModel)model;
                // On success a toast is shown and the page is finished, and the reset runs only
                // after that await completes.
                if (respModel != null && respModel.IsSuccess)
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelSuccess"));
                    await CurrentPage.OnPageFinish();
                }

                // These also run on failure, leaving the reset section visible and the command
                // re-enabled for another attempt.
                ConfirmBtnIsEnabled = true;
                OperationLayoutIsVisible = true;
                ActivityLayoutIsVisible = false;
                IsResetPwdBusy = false;

                ResetPasswordCommand.ChangeCanExecute();
            }
        }
    }
}
