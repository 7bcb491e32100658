/*
 * Loads the logged-in user's category B portfolio subscriptions into SubscriptionList.
 * LoadSubscriptionsCommand clears the list and, for a logged-in user, sends one GET request
 * guarded by IsBusy. RequsetCallBack turns each returned model into a PortfolioSubscriptionItem,
 * or sets the empty or error state and its texts. IsBusy is released and the command re-queried on
 * every PortfolioSubscriptionRespModel.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.ViewModels.Details;
using DraveRix.Utils;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Extensions;
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Services
{
    public class SubscriptionViewModel : BaseViewModel
    {
        /// <summary>
        /// The list exists from construction, so bindings and Clear always have an instance. The
        /// load path fills this same collection in place and never replaces it.
        /// </summary>
        private ObservableRangeCollection<PortfolioSubscriptionItem> _subscriptionList = new ObservableRangeCollection<PortfolioSubscriptionItem>();

        public SubscriptionViewModel()
        {
        }

        public ObservableRangeCollection<PortfolioSubscriptionItem> SubscriptionList
        {
            get { return _subscriptionList; }
            set
            {
                _subscriptionList = value;
                OnPropertyChanged("GetAll");
            }
        }

        private Command loadSubscriptionsCommand;
        public Command LoadSubscriptionsCommand
        {
            get
            {
                // The command is created once. It is disabled while IsBusy is true, once
                // ChangeCanExecute re-queries it.
                return loadSubscriptionsCommand ?? (loadSubscriptionsCommand = new Command(async () => await ExecuteLoadSubscriptionsCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        async Task ExecuteLoadSubscriptionsCommand()
        {
            LoadSubscriptionsCommand.ChangeCanExecute();
            // The list is cleared before the login check. A logged-out user therefore sees an
            // empty list, no request is sent, and IsEmpty is not changed.
            SubscriptionList.Clear();
            if (LoginManager.GetInstance().IsLogin())
            {
                LoadPortfolioSubscriptions();
            }
        }

        #region ViewModelAction

        private void LoadPortfolioSubscriptions()
        {
            // Skips the request if one is already pending. IsBusy is cleared only in the
            // PortfolioSubscriptionRespModel branch of RequsetCallBack.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            PortfolioSubscriptionReqModel mPortfolioSubscriptionReq = new PortfolioSubscriptionReqModel();
            mPortfolioSubscriptionReq.UserID = LoginManager.GetInstance().UserID;
            mPortfolioSubscriptionReq.Category = ReqOrRespArgType.ACCOUNT_CATEGORY_B.GetStringValue();
            mPortfolioSubscriptionReq.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(mPortfolioSubscriptionReq, RequsetCallBack);
        }

        #endregion

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is PortfolioSubscriptionRespModel)
            {
                PortfolioSubscriptionRespModel mPortfolioSubscriptionResp = model as PortfolioSubscriptionRespModel;
                if (mPortfolioSubscriptionResp.IsSuccess)
                {
                    // A null or empty list means "no record" rather than an error: IsEmpty becomes
                    // true and IsError false.
                    if (mPortfolioSubscriptionResp.SubscriptionList != null && mPortfolioSubscriptionResp.SubscriptionList.Count > 0)
                    {
                        PortfolioSubscriptionItem subscriptionItem = null;
                        IsEmpty = false;
                        IsError = false;
                        foreach (PortfolioSubscriptionModel item in mPortfolioSubscriptionResp.SubscriptionList)
                        {
                            // A new item is created for each model, and the avatar passes through
                            // Utility.GetUserAvatar instead of being copied raw. Items are
                            // appended, so only the command's Clear resets the list.
                            subscriptionItem = new PortfolioSubscriptionItem();
                            subscriptionItem.AccountID = item.AccountID;
                            subscriptionItem.NickName = item.NickName;
                            subscriptionItem.AccountAvatar = Utility.GetUserAvatar(item.AccountAvatar);
                            subscriptionItem.SubID = item.SubID;
                            subscriptionItem.SubName = item.SubName;
                            SubscriptionList.Add(subscriptionItem);
                        }
                    }
                    else
                    {
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                        IsEmpty = true;
                        IsError = false;
                    }
                }
                else
                {
                    // For an InvalidSession reply, none of the empty or error state is touched
                    // here.
                    if (!(mPortfolioSubscriptionResp.ResponseStatus == ResponseStatus.InvalidSession))
                    {//非无效seeion提示
                        if (mPortfolioSubscriptionResp != null && !string.IsNullOrEmpty(mPortfolioSubscriptionResp.Message))
                        {
                            // The server's message is shown when it is non-empty; otherwise
                            // LabelNoRecord is used. IsEmpty and IsError are both set to true so
                            // the view shows the error state with a refresh button.
                            EmptyNoticeText = model.Message;
                        }
                        else
                        {
                            EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                        }
                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                        IsEmpty = true;
                        IsError = true;
                    }
                }
                // Runs for every outcome, including an invalid session, so the command can be used
                // again.
                IsBusy = false;
                LoadSubscriptionsCommand.ChangeCanExecute();
            }
        }
    }
}
