/*
 * Backs a settings screen that shows the language options, localized labels and the app version,
 * and sends a language change to the server. The constructor reads the current language, turns on
 * one option flag for each of four recognised codes that App reports, fills the labels, and builds
 * a new-version notice whose visibility follows RuntimeData. ChangeLanguageCommand posts
 * CurLanguage only for a logged-in user, and IsBusy blocks further posts until the reply arrives.
 * The shared RequsetCallBack handles both replies. A successful language reply starts a
 * trading-account request and stores the confirmed language. The account reply copies the default
 * account into LoginManager and sends an UPDATE_ACC_DISPLAY_NAME message through the current
 * page's Messenger.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Extensions;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Runtime;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.ViewModels.Details;

namespace DraveRix.ViewModels.Services
{
    public class SettingViewModel : BaseViewModel
    {
        public SettingViewModel()
        {
            // CurLanguage is set before the layout and labels are built, so the selection starts
            // from the theme's current language.
            CurLanguage = ThemeUtils.GetCurrentLanguage();
            ControlLanguageLayout();
            RefreshText();
            // The version comes from the platform service resolved through DependencyService.
            CurVersionCode = DependencyService.Get<ICrossPlatformServices>().AppVersion;
            // The text is built even when there is no new version, and only its visibility hides
            // it. For example, a label "New" and a NewAppVersion "N" give "(New:N)".
            LastVersionText = "(" + ThemeUtils.GetLabel("Label_New_Version") + ":" + RuntimeData.GetInstance().NewAppVersion + ")";
            LastVersionTextIsVisible = RuntimeData.GetInstance().HasNewVersion;
        }

        private void ControlLanguageLayout()
        {
            // All four flags are cleared first because the loop below only ever sets flags to
            // true. An option already shown is hidden again if App's list no longer contains its
            // code.
            EnLayoutIsVisible = false;
            TwLayoutIsVisible = false;
            CnLayoutIsVisible = false;
            VnLayoutIsVisible = false;
            foreach (string language in App.GetInstance().GetLanguages())
            {
                // Matching uses exact, case-sensitive string.Equals, so "en_us" shows nothing.
                // Codes other than these four are ignored, and a duplicate code only sets the same
                // flag again.
                if (language.Equals("en_US"))
                {
                    EnLayoutIsVisible = true;
                }
                else if (language.Equals("zh_TW"))
                {
                    TwLayoutIsVisible = true;
                }
                else if (language.Equals("zh_CN"))
                {
                    CnLayoutIsVisible = true;
                }
                else if (language.Equals("vi_VN"))
                {
                    VnLayoutIsVisible = true;
                }
            }
        }

        #region 语言选项显示或隐藏

        private bool _enLayoutIsVisible;
        public bool EnLayoutIsVisible
        {
            get { return _enLayoutIsVisible; }
            set { SetProperty(ref _enLayoutIsVisible, value); }
        }

        private bool _twLayoutIsVisible;
        public bool TwLayoutIsVisible
        {
            get { return _twLayoutIsVisible; }
            set { SetProperty(ref _twLayoutIsVisible, value); }
        }

        private bool _cnLayoutIsVisible;
        public bool CnLayoutIsVisible
        {
            get { return _cnLayoutIsVisible; }
            set { SetProperty(ref _cnLayoutIsVisible, value); }
        }

        private bool _vNLayoutIsVisible;
        public bool VnLayoutIsVisible
        {
            get { return _vNLayoutIsVisible; }
            set { SetProperty(ref _vNLayoutIsVisible, value); }
        }

        #endregion

        #region Property

        private Language _curLanguage;

        /// <summary>
        /// Holds the selected language. LoginAction sends it, and a successful reply overwrites it
        /// with the language the server returns.
        /// </summary>
        public Language CurLanguage
        {
            get { return _curLanguage; }
            set { SetProperty(ref _curLanguage, value); }
        }

        private string _lastVersionText;
        public string LastVersionText
        {
            get { return _lastVersionText; }
            set { SetProperty(ref _lastVersionText, value); }
        }

        private bool _lastVersionTextIsVisible;
        public bool LastVersionTextIsVisible
        {
            get { return _lastVersionTextIsVisible; }
            set { SetProperty(ref _lastVersionTextIsVisible, value); }
        }

        private string _curVersionCode;
        public string CurVersionCode
        {
            get { return _curVersionCode; }
            set { SetProperty(ref _curVersionCode, value); }
        }

        private string _languageTitleText;
        public string LanguageTitleText
        {
            get { return _languageTitleText; }
            set { SetProperty(ref _languageTitleText, value); }
        }

        private string _defaultMarketText;
        public string DefaultMarketText
        {
            get { return _defaultMarketText; }
            set { SetProperty(ref _defaultMarketText, value); }
        }

        private string _colorTitleText;
        public string ColorTitleText
        {
            get { return _colorTitleText; }
            set { SetProperty(ref _colorTitleText, value); }
        }

        private string _buySellColorText;
        public string BuySellColorText
        {
            get { return _buySellColorText; }
            set { SetProperty(ref _buySellColorText, value); }
        }

        private string _riseFallColorText;
        public string RiseFallColorText
        {
            get { return _riseFallColorText; }
            set { SetProperty(ref _riseFallColorText, value); }
        }

        private string _versionLabelText;
        public string VersionLabelText
        {
            get { return _versionLabelText; }
            set { SetProperty(ref _versionLabelText, value); }
        }

        /**
         * 刷新文本
         */
        public void RefreshText()
        {
            // Every label is fetched again from ThemeUtils, so calling this after a language
            // switch relocalizes the screen. It rebuilds LastVersionText in the constructor's
            // format but leaves its visibility alone.
            LanguageTitleText = ThemeUtils.GetLabel("LabelLanguage");
            DefaultMarketText = ThemeUtils.GetLabel("LabelDefaultMarket");
            ColorTitleText = ThemeUtils.GetLabel("LabelColor");
            BuySellColorText = ThemeUtils.GetLabel("LabelBuySellColor");
            RiseFallColorText = ThemeUtils.GetLabel("LabelRiseFallColor");
            VersionLabelText = ThemeUtils.GetLabel("Label_Version");
            LastVersionText = "(" + ThemeUtils.GetLabel("Label_New_Version") + ":" + RuntimeData.GetInstance().NewAppVersion + ")";
        }

        #endregion

        #region Command

        private Command _changeLanguageCommand;
        public Command ChangeLanguageCommand
        {
            get
            {
                // The command is created once and then cached. CanExecute is !IsBusy, but the
                // button state only updates when ChangeCanExecute is called.
                return _changeLanguageCommand ?? (_changeLanguageCommand = new Command(async () => await ExecuteChangeLanguageCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        async Task ExecuteChangeLanguageCommand()
        {
            ChangeLanguageCommand.ChangeCanExecute();
            // When the user is not logged in, nothing is sent and CurLanguage is not stored from
            // this method.
            if (LoginManager.GetInstance().IsLogin())
            {
                LoginAction();
            }
        }

        #endregion

        #region ViewModelAction

        /**
         * 切换语言
         */
        private void LoginAction()
        {
            // Returns early while a request is pending, so repeated taps send only one post.
            // IsBusy is cleared only when a LanguageRespModel reaches RequsetCallBack.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            LanguageReqModel mLanguageReq = new LanguageReqModel();
            mLanguageReq.UserID = LoginManager.GetInstance().UserID;
            mLanguageReq.Language = CurLanguage;
            mLanguageReq.ReqMode = AbsReqModel.RequstMode.Post;
            // The reply goes to RequsetCallBack, which tells the requests apart by the type of the
            // response.
            ServicesDispatcher.GetInstance().SendRequest(mLanguageReq, RequsetCallBack);
        }

        /// <summary>
        /// Requests category B accounts with details. The reply is handled in the
        /// TradingAccountRespModel branch, and IsBusy is not involved.
        /// </summary>
        public void LoadTradingAccountInfo()
        {
            TradingAccountReqModel mTradingAccountReq = new TradingAccountReqModel();
            mTradingAccountReq.Category = ReqOrRespArgType.ACCOUNT_CATEGORY_B.GetStringValue();
            mTradingAccountReq.IncludeDetails = "Y";
            mTradingAccountReq.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(mTradingAccountReq, RequsetCallBack);
        }

        #endregion

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            // The two type checks are separate, so one callback serves both requests.
            if (model is LanguageRespModel)
            {
                LanguageRespModel mLanguageResp = model as LanguageRespModel;
                if (mLanguageResp != null && mLanguageResp.IsSuccess)
                {
                    // The account reload and the language update happen only on success.
                    LoadTradingAccountInfo();
                    CurLanguage = mLanguageResp.Language;
                    // Stored under "languagesID" so the server-confirmed language persists beyond
                    // this screen; by its Name, as ThemeUtils.ChangeLanguage saves and App reads it.
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("languagesID", mLanguageResp.Language.Name);
                }
                // Cleared whether or not the call succeeded, so the command is enabled again after
                // a failed change.
                IsBusy = false;
                ChangeLanguageCommand.ChangeCanExecute();
            }
            if (model is TradingAccountRespModel)
            {
                TradingAccountRespModel mTradingAccountResp = model as TradingAccountRespModel;
                if (mTradingAccountResp != null && mTradingAccountResp.IsSuccess)
                {
                    // Each account marked default overwrites LoginManager's three fields, so the
                    // last default account in the list wins. If no account is marked default, the
                    // previous values stay.
                    foreach (TradingAccountModel item in mTradingAccountResp.AccountList)
                    {
                        if (Utility.IsBoolean(item.IsDefault))
                        {
                            LoginManager.GetInstance().TradingAccCategory = item.Category;
                            LoginManager.GetInstance().TradingAccDisplayName = item.DisplayName;
                            LoginManager.GetInstance().TradingAccSubID = item.InternalID;
                        }
                    }
                    // The message is sent after the loop on every successful reply, even when no
                    // default account was found.
                    BaseMessageModel messenger = new BaseMessageModel(RefreshMessageType.UPDATE_ACC_DISPLAY_NAME);
                    CurrentPage.Messenger.Send(messenger);
                }
            }
        }
    }
}
