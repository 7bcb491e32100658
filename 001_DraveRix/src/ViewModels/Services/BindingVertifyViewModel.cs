/*
 * Drives an email-binding screen. After login, the user fetches their current email, requests a
 * verification code for it, and submits that code to bind the address. Each request has its own
 * busy flag and command, and a single callback dispatches on the response type to clear that flag.
 * Obtaining a code stores a VerifyToken and enables the validate step, which sends the token
 * together with the entered code. A successful validate marks the account bound, writes that to
 * LoginManager and swaps the verify layout for the success layout. IsBound and BindingEmailValue
 * both recompute dependent display properties in their setters.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Services
{
    /// <summary>
    /// 绑定邮箱的VM
    /// </summary>
    public class BindingVertifyViewModel : BaseViewModel
    {
        public BindingVertifyViewModel()
        {
            // Assigning through the property also sets BoundLabelIsVisible and
            // VerifyLayoutAndBtnIsVisible, so those start consistent with LoginManager's stored
            // state.
            IsBound = LoginManager.GetInstance().IsEmailVerified;
            ExpirySecondsLabelText = ThemeUtils.GetLabel("LabelGetVerificationCode");

            PullIsRefreshing = false;
            VerifyContentLayoutIsVisible = true;
            BindingSuccessLayoutIsVisible = false;
            // The obtain-code button stays disabled until a non-blank email is assigned, and
            // validation stays disabled until a verification token has been received.
            ObtainCodeIsDisable = true;
            BindingValidateIsEnabel = false;
        }

        private bool _pullIsRefreshing;

        public bool PullIsRefreshing
        {
            get
            {
                return _pullIsRefreshing;
            }
            set
            {
                SetProperty(ref _pullIsRefreshing, value);
            }
        }

        private bool _isBound;

        /// <summary>
        /// 邮箱绑定状态
        /// </summary>
        /// <value><c>true</c> if this instance is bound; otherwise, <c>false</c>.</value>
        public bool IsBound
        {
            get
            {
                return _isBound;
            }
            set
            {
                SetProperty(ref _isBound, value);
                // These are set after SetProperty, so they read the new IsBound: bound shows the
                // label and hides the verify controls, unbound does the opposite.
                BoundLabelIsVisible = IsBound;
                VerifyLayoutAndBtnIsVisible = !IsBound;
            }
        }

        private bool _boundLabelIsVisible;

        /// <summary>
        /// 邮箱绑定成功提示是否显示
        /// </summary>
        /// <value><c>true</c> if bound label is visible; otherwise, <c>false</c>.</value>
        public bool BoundLabelIsVisible
        {
            get
            {
                return _boundLabelIsVisible;
            }
            set
            {
                SetProperty(ref _boundLabelIsVisible, value);
            }
        }

        private bool _verifyLayoutAndBtnIsVisible;

        /// <summary>
        /// 未绑定时验证控件组合显示与否
        /// </summary>
        /// <value><c>true</c> if verify layout and button is visible; otherwise, <c>false</c>.</value>
        public bool VerifyLayoutAndBtnIsVisible
        {
            get
            {
                return _verifyLayoutAndBtnIsVisible;
            }
            set
            {
                SetProperty(ref _verifyLayoutAndBtnIsVisible, value);
            }
        }

        private bool _obtainCodeIsDisable;

        /// <summary>
        /// 获取验证码按钮是否禁用
        /// </summary>
        /// <value><c>true</c> if obtain code is disable; otherwise, <c>false</c>.</value>
        public bool ObtainCodeIsDisable
        {
            get
            {
                return _obtainCodeIsDisable;
            }
            set
            {
                SetProperty(ref _obtainCodeIsDisable, value);
            }
        }

        private string _expirySecondsLabelText;

        /// <summary>
        /// 获取验证码按钮文本内容（主题接口请求返回倒数秒，无请求返回提示文本）
        /// </summary>
        /// <value>The expiry seconds label text.</value>
        public string ExpirySecondsLabelText
        {
            get
            {
                return _expirySecondsLabelText;
            }
            set
            {
                SetProperty(ref _expirySecondsLabelText, value);
            }
        }

        private bool _verifyContentLayoutIsVisible;

        /// <summary>
        /// 验证部分布局是否显示
        /// </summary>
        /// <value><c>true</c> if verify content layout is visible; otherwise, <c>false</c>.</value>
        public bool VerifyContentLayoutIsVisible
        {
            get
            {
                return _verifyContentLayoutIsVisible;
            }
            set
            {
                SetProperty(ref _verifyContentLayoutIsVisible, value);
            }
        }

        private bool _bindingSuccessLayoutIsVisible;

        /// <summary>
        /// 绑定成功提示页面布局是否显示
        /// </summary>
        /// <value><c>true</c> if binding success layout is visible; otherwise, <c>false</c>.</value>
        public bool BindingSuccessLayoutIsVisible
        {
            get
            {
                return _bindingSuccessLayoutIsVisible;
            }
            set
            {
                SetProperty(ref _bindingSuccessLayoutIsVisible, value);
            }
        }

        private bool _isUserInfoBusy;

        public bool IsUserInfoBusy
        {
            get
            {
                return _isUserInfoBusy;
            }
            set
            {
                SetProperty(ref _isUserInfoBusy, value);
            }
        }

        private Command _loadUserInfoCommand;

        public Command LoadUserInfoCommand
        {
            get
            {
                // CanExecute reads IsUserInfoBusy, which is set in LoadUserInfoAction and cleared
                // in the GetUserRespModel branch of the callback.
                return _loadUserInfoCommand ?? (_loadUserInfoCommand = new Command(async () => await ExecuteLoadUserInfoCommand(), () =>
                {
                    return !IsUserInfoBusy;
                }));
            }
        }

        async Task ExecuteLoadUserInfoCommand()
        {
            LoadUserInfoCommand.ChangeCanExecute();

            // Nothing is sent unless a user is logged in, because the request carries
            // LoginManager's UserID.
            if (LoginManager.GetInstance().IsLogin())
            {
                LoadUserInfoAction();
            }
        }

        void LoadUserInfoAction()
        {
            // Blocks overlapping user-info requests until the callback clears IsUserInfoBusy.
            if (IsUserInfoBusy)
                return;

            IsUserInfoBusy = true;
            var getUserReqModel = new GetUserReqModel();
            getUserReqModel.UserID = LoginManager.GetInstance().UserID;

            getUserReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(getUserReqModel, RequsetCallBack, ParserMode.Json);
        }

        private bool _isObtainCodeBusy;

        public bool IsObtainCodeBusy
        {
            get
            {
                return _isObtainCodeBusy;
            }
            set
            {
                SetProperty(ref _isObtainCodeBusy, value);
            }
        }

        private string _bindingEmailValue;

        /// <summary>
        /// 要绑定的邮箱地址值
        /// </summary>
        /// <value>The binding email value.</value>
        public string BindingEmailValue
        {
            get
            {
                return _bindingEmailValue;
            }
            set
            {
                SetProperty(ref _bindingEmailValue, value);
                // Blank or whitespace text disables the obtain-code button. EmailValueText is
                // masked through Utility.ReplaceEmail only when bound and is recomputed only here,
                // so it reflects IsBound at the moment the email is assigned.
                ObtainCodeIsDisable = string.IsNullOrWhiteSpace(BindingEmailValue);
                EmailValueText = IsBound ? Utility.ReplaceEmail(BindingEmailValue) : BindingEmailValue;
            }
        }

        private string _emailValueText;

        public string EmailValueText
        {
            get
            {
                return _emailValueText;
            }
            set
            {
                SetProperty(ref _emailValueText, value);
            }
        }

        /// <summary>
        /// Set true only in the failed obtain-code branch of the callback in this class.
        /// </summary>
        private bool _timerStop;

        /// <summary>
        /// 倒数计时器停止标志
        /// </summary>
        /// <value><c>true</c> if timer stop; otherwise, <c>false</c>.</value>
        public bool TimerStop
        {
            get
            {
                return _timerStop;
            }
            set
            {
                SetProperty(ref _timerStop, value);
            }
        }

        private Command _obtainCodeCommand;

        public Command ObtainCodeCommand
        {
            get
            {
                return _obtainCodeCommand ?? (_obtainCodeCommand = new Command(async () => await ExecuteObtainCodeCommand(), () =>
                {
                    return !IsObtainCodeBusy;
                }));
            }
        }

        async Task ExecuteObtainCodeCommand()
        {
            LoadUserInfoCommand.ChangeCanExecute();

            // Requires login and an enabled obtain-code button. The old token is dropped and the
            // button disabled before sending, so a quick second tap sends nothing. The button is
            // enabled again only when BindingEmailValue is reassigned with non-blank text.
            if (LoginManager.GetInstance().IsLogin() && !ObtainCodeIsDisable)
            {
                BindingVerifyToken = null;
                ObtainCodeIsDisable = true;
                ObtainCodeAction();
            }
        }

        void ObtainCodeAction()
        {
            if (IsObtainCodeBusy)
                return;

            IsObtainCodeBusy = true;
            var obtainBindingVerifyReqModel = new ObtainBindingVerifyCodeReqModel();
            obtainBindingVerifyReqModel.UserID = LoginManager.GetInstance().UserID;
            // BindingType is the string value of VERIFY_TYPE_EMAIL, and BindingValue is the email
            // currently in BindingEmailValue.
            obtainBindingVerifyReqModel.BindingType = EnumExtensions.GetStringValue(ReqOrRespArgType.VERIFY_TYPE_EMAIL);
            obtainBindingVerifyReqModel.BindingValue = BindingEmailValue;

            obtainBindingVerifyReqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(obtainBindingVerifyReqModel, RequsetCallBack, ParserMode.Json);
        }

        private bool _isBindingValidateBusy;

        public bool IsBindingValidateBusy
        {
            get
            {
                return _isBindingValidateBusy;
            }
            set
            {
                SetProperty(ref _isBindingValidateBusy, value);
            }
        }

        private bool _bindingValidateIsEnabel;

        /// <summary>
        /// 绑定邮箱活绑定验证码有效性
        /// </summary>
        /// <value><c>true</c> if binding validate is enabel; otherwise, <c>false</c>.</value>
        public bool BindingValidateIsEnabel
        {
            get
            {
                return _bindingValidateIsEnabel;
            }
            set
            {
                SetProperty(ref _bindingValidateIsEnabel, value);
            }
        }

        private string _bindingVerifyToken;

        /// <summary>
        /// 获取绑定验证码接口返回的token（由绑定验证码接口返回进行设置）
        /// </summary>
        /// <value>The binding verify token.</value>
        public string BindingVerifyToken
        {
            get
            {
                return _bindingVerifyToken;
            }
            set
            {
                SetProperty(ref _bindingVerifyToken, value);
            }
        }

        private string _entryVerifyCode;

        public string EntryVerifyCode
        {
            get
            {
                return _entryVerifyCode;
            }
            set
            {
                SetProperty(ref _entryVerifyCode, value);
            }
        }


        private Command _bindingValidateCommand;

        public Command BindingValidateCommand
        {
            get
            {
                return _bindingValidateCommand ?? (_bindingValidateCommand = new Command(async () => await ExecuteBindingValidateCommand(), () =>
                {
                    return !IsBindingValidateBusy;
                }));
            }
        }

        async Task ExecuteBindingValidateCommand()
        {
            BindingValidateCommand.ChangeCanExecute();

            // Requires login, validation enabled (true only after a token has arrived) and a
            // non-blank entered code. The enabled flag is cleared before sending so a repeat tap
            // cannot post twice.
            if (LoginManager.GetInstance().IsLogin() && BindingValidateIsEnabel && !string.IsNullOrWhiteSpace(EntryVerifyCode))
            {
                BindingValidateIsEnabel = false;
                BindingValidateAction();
            }
        }

        void BindingValidateAction()
        {
            if (IsBindingValidateBusy)
                return;

            IsBindingValidateBusy = true;
            var bindingValidateReqModel = new BindingValidateReqModel();
            bindingValidateReqModel.UserID = LoginManager.GetInstance().UserID;

            // Pairs the token from the obtain-code response with the code the user typed.
            bindingValidateReqModel.VerifyToken = BindingVerifyToken;
            bindingValidateReqModel.VerifyCode = EntryVerifyCode;

            bindingValidateReqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(bindingValidateReqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Handles all three responses by runtime type after the base handling. Each branch clears
        /// only its own busy flag and refreshes only its own command.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);

            if (model is GetUserRespModel)
            {
                var getUserResp = model as GetUserRespModel;

                if (getUserResp != null && getUserResp.IsSuccess)
                {
                    // Assigned through the property so the button state and EmailValueText update;
                    // on failure the previous email is kept.
                    BindingEmailValue = getUserResp.Email;
                }

                // Cleared regardless of success so a pull-to-refresh spinner always stops.
                PullIsRefreshing = false;
                IsUserInfoBusy = false;
                LoadUserInfoCommand.ChangeCanExecute();
            }

            if (model is ObtainBindingVerifyCodeRespModel)
            {
                var obtainVerifyResp = model as ObtainBindingVerifyCodeRespModel;

                if (obtainVerifyResp != null && obtainVerifyResp.IsSuccess)
                {
                    // The stored token is what BindingValidateAction sends, and enabling
                    // validation here is what lets the validate command proceed.
                    BindingVerifyToken = obtainVerifyResp.VerifyToken;
                    BindingValidateIsEnabel = true;
                }
                else
                {
                    // Signals the countdown to stop when no code was issued.
                    TimerStop = true;
                }

                IsObtainCodeBusy = false;
                ObtainCodeCommand.ChangeCanExecute();
            }

            if (model is BindingValidateRespModel)
            {
                var bindingValidateResp = model as BindingValidateRespModel;

                if (bindingValidateResp != null && bindingValidateResp.IsSuccess)
                {
                    // The IsBound setter flips the label and verify-control visibility; copying it
                    // to LoginManager lets other screens read the new verified state.
                    IsBound = true;
                    //是否显示账户功能菜单标志
                    LoginManager.GetInstance().IsEmailVerified = IsBound;

                    VerifyContentLayoutIsVisible = false;
                    BindingSuccessLayoutIsVisible = true;
                }

                // Re-enabled after every validate response, successful or not, so a wrong code can
                // be retried with the same token.
                BindingValidateIsEnabel = true;
                IsBindingValidateBusy = false;
                BindingValidateCommand.ChangeCanExecute();
            }
        }
    }
}
