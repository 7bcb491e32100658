/*
 * Backs the service-center page: localized labels, the signed-in user's nickname and avatar, and
 * the logout call. On construction it requests region data only when RuntimeData holds no regions
 * yet, then fills the label texts. RefreshDataText repeats both steps but always requests regions.
 * LoadUserInfoCommand fetches the profile of the user in LoginManager, guarded by
 * IsLoadUserInfoBusy. RequsetCallBack copies the reply into CurUserRespModel, NickName and
 * PersonIconSourceUrl. The region and logout requests pass no callback, so this class never reads
 * their replies.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using Xamarin.Forms;
using DraveRix.Utils;
using DraveRix.Enums;
using DraveRix.Common;
using FFImageLoading.Forms;
using FFImageLoading.Cache;

namespace DraveRix.ViewModels.Services
{
    public class MyServicesCenterViewModel : BaseViewModel
    {
        #region 变量定义

        /// <summary>
        /// Holds the last successful profile reply. It is reset to null at the start of every load,
        /// and stays null if the user is logged out or the request fails.
        /// </summary>
        private GetUserRespModel _curUserRespModel;
        public GetUserRespModel CurUserRespModel
        {
            get { return _curUserRespModel; }
            set { SetProperty(ref _curUserRespModel, value); }
        }
        #endregion


        #region 初始化数据

        public MyServicesCenterViewModel()
        {
            // Skips the request when RuntimeData already holds at least one region.
            if (RuntimeData.GetInstance().Regions.Count == 0)
                LoadRegionInfos();

            LoadingIndicatorIsVisible = false;
            RefreshLabelText();
        }

        /// <summary>
        /// 请求地区信息
        /// </summary>
        private void LoadRegionInfos()
        {
            var model = new RegionReqModel();
            // The request carries the current UI language, so the region data matches the language
            // in use.
            model.Language = ThemeUtils.GetCurrentLanguage();
            model.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(model, null, ParserMode.Json);
        }

        /// <summary>
        /// 退出登录操作
        /// </summary>
        public void LogoutAction()
        {
            // The saved auto_ac value is blanked before the logout request is sent, whether or not
            // that request later succeeds.
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("auto_ac", "");

            var resp = new LogoutReqModel();
            resp.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(resp, null, ParserMode.Json);
        }
        #endregion

        #region 绑定上的数据

        private string _headerTitleText;
        public string HeaderTitleText
        {
            get { return _headerTitleText; }
            set { SetProperty(ref _headerTitleText, value); }
        }

        private string _loginMenuText;
        public string LoginMenuText
        {
            get { return _loginMenuText; }
            set { SetProperty(ref _loginMenuText, value); }
        }

        private bool _messageMenuIsVisible;
        public bool MessageMenuIsVisible
        {
            get { return _messageMenuIsVisible; }
            set { SetProperty(ref _messageMenuIsVisible, value); }
        }

        private bool _loginMenuIsVisible;
        public bool LoginMenuIsVisible
        {
            get { return _loginMenuIsVisible; }
            set { SetProperty(ref _loginMenuIsVisible, value); }
        }

        private string _personIconSourceUrl;
        public string PersonIconSourceUrl
        {
            get { return _personIconSourceUrl; }
            set { SetProperty(ref _personIconSourceUrl, value); }
        }

        private string _nickName;
        public string NickName
        {
            get { return _nickName; }
            set { SetProperty(ref _nickName, value); }
        }

        private string _tradeAccTitelText;
        public string TradeAccTitelText
        {
            get { return _tradeAccTitelText; }
            set { SetProperty(ref _tradeAccTitelText, value); }
        }

        private string _tradeAccStatusText;
        public string TradeAccStatusText
        {
            get { return _tradeAccStatusText; }
            set { SetProperty(ref _tradeAccStatusText, value); }
        }

        private string _logoutBtnText;
        public string LogoutBtnText
        {
            get { return _logoutBtnText; }
            set { SetProperty(ref _logoutBtnText, value); }
        }

        private bool _logoutBtnIsVisible;
        public bool LogoutBtnIsVisible
        {
            get { return _logoutBtnIsVisible; }
            set { SetProperty(ref _logoutBtnIsVisible, value); }
        }

        /// <summary>
        /// False from construction; shown only while a profile request for a logged-in user is in
        /// flight.
        /// </summary>
        private bool _loadingIndicatorIsVisible;
        public bool LoadingIndicatorIsVisible
        {
            get { return _loadingIndicatorIsVisible; }
            set { SetProperty(ref _loadingIndicatorIsVisible, value); }
        }

        /// <summary>
        /// 设置显示标签文本
        /// </summary>
        private void RefreshLabelText()
        {
            HeaderTitleText = ThemeUtils.GetLabel("TitleMyServiceCenter");
            LoginMenuText = ThemeUtils.GetLabel("LabelLogin");
            TradeAccTitelText = ThemeUtils.GetLabel("LabelTradeAcc");
            LogoutBtnText = ThemeUtils.GetLabel("LabelLogout");
        }


        /// <summary>
        /// 刷新页面数据
        /// </summary>
        public void RefreshDataText()
        {
            RefreshLabelText();
            // Unlike the constructor, this always requests regions again, using the language
            // current at the time of the call.
            LoadRegionInfos();
        }

        #endregion

        #region 请求用户信息

        /// <summary>
        /// Separate from IsBusy, so the profile load has its own guard and its own CanExecute.
        /// </summary>
        private bool _isLoadUserInfoBusy;
        public bool IsLoadUserInfoBusy
        {
            get { return _isLoadUserInfoBusy; }
            set { SetProperty(ref _isLoadUserInfoBusy, value); }
        }


        private Command _loadUserInfoCommand;
        /// <summary>
        /// Declared with new, so it hides a base member of the same name; code holding a
        /// BaseViewModel reference gets the base member, not this command.
        /// </summary>
        public new Command LoadUserInfoCommand
        {
            get
            {
                return _loadUserInfoCommand ??
                    (_loadUserInfoCommand = new Command(async () => await ExecuteLoadUserInfoCommand(), () => { return !IsLoadUserInfoBusy; }));
            }
        }

        private async Task ExecuteLoadUserInfoCommand()
        {
            // Re-evaluated before IsLoadUserInfoBusy is set; the guard in LoadUserInfoAction is
            // what stops a second request.
            LoadUserInfoCommand.ChangeCanExecute();
            CurUserRespModel = null;
            if (LoginManager.GetInstance().IsLogin())
            {
                LoadingIndicatorIsVisible = true;
                LoadUserInfoAction();
            }
            else
            {
                // A logged-out user gets an empty avatar source, and no request is sent.
                PersonIconSourceUrl = "";
            }
        }

        private void LoadUserInfoAction()
        {
            if (IsLoadUserInfoBusy)
                return;

            IsLoadUserInfoBusy = true;

            var model = new GetUserReqModel();
            model.UserID = LoginManager.GetInstance().UserID;
            model.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is GetUserRespModel)
            {
                var curResp = model as GetUserRespModel;
                if (curResp != null && curResp.IsSuccess)
                {
                    CurUserRespModel = curResp;
                    NickName = curResp.NickName;
                    // Drops cached copies for the returned avatar value in every cache layer
                    // before the source is set, so the image is loaded afresh rather than from
                    // FFImageLoading's cache.
                    CachedImage.InvalidateCache(curResp.Avatar, CacheType.All, true);
                    PersonIconSourceUrl = Utility.GetUserAvatar(curResp.Avatar);
                }
                else
                {
                    // A failed profile reply clears the avatar but leaves NickName at its previous
                    // value.
                    PersonIconSourceUrl = "";
                }
                // These resets run on success and failure alike, so the spinner always stops and
                // the command is enabled again.
                LoadingIndicatorIsVisible = false;
                IsLoadUserInfoBusy = false;
                LoadUserInfoCommand.ChangeCanExecute();
            }
        }
        #endregion
    }
}
