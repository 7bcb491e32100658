/*
 * Loads the user's trading accounts from the server and lets the user make another one the active
 * account. The load command sends a GET request, and the dispatcher passes the parsed response to
 * RequsetCallBack, which rebuilds AccountList or sets the empty/error notice. The switch command
 * posts InternalID. A successful switch response updates LoginManager and RuntimeData, reruns the
 * load command and messages other screens. Loading is guarded by IsBusy and switching by
 * AccountSwitchIsBusy, and each flag is cleared only inside RequsetCallBack, so its command stays
 * disabled until a matching response arrives.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Services
{
    /// <summary>
    /// 账户切换模块
    /// </summary>
    public class AccountSwitchViewModel : BaseViewModel
    {
        public AccountSwitchViewModel ()
        {
        }

        ///账户列表
        private ObservableRangeCollection<TradingAccountItem> _accountList = new ObservableRangeCollection<TradingAccountItem>();

        /// <summary>
        /// The callback clears and refills this same instance rather than assigning a new one, so
        /// bound views keep watching one collection.
        /// </summary>
        public ObservableRangeCollection<TradingAccountItem> AccountList {
            get {
                return _accountList;
            }
            set {
                _accountList = value;
                this.OnPropertyChanged("GetAll");
            }
        }

        Command loadTradingAccountCommand;

        public Command LoadTradingAccountCommand
        {
            get
            {
                // Created once on first access. CanExecute reads IsBusy, and the view re-queries
                // it only when ChangeCanExecute is called, which is why every change to IsBusy is
                // followed by that call.
                return loadTradingAccountCommand ?? (loadTradingAccountCommand = new Command(async () => await ExecuteLoadTradingAccountCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        async Task ExecuteLoadTradingAccountCommand()
        {
            // Blocks a second load while one is in flight; IsBusy is reset only in the
            // TradingAccountRespModel branch of the callback.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadTradingAccountCommand.ChangeCanExecute();

            //组装账户列表请求
            var tradingModel = new TradingAccountReqModel();
            // Category is the string value mapped to ACCOUNT_CATEGORY_B, and IncludeDetails is
            // sent as the literal "Y"; the callback fills NetEquity and CashBalance only for items
            // whose AccountDetails is non-null.
            tradingModel.Category = EnumExtensions.GetStringValue(ReqOrRespArgType.ACCOUNT_CATEGORY_B);
            tradingModel.IncludeDetails = "Y";

            tradingModel.ReqMode = AbsReqModel.RequstMode.Get;
            // Returns without waiting; the response arrives later through the RequsetCallBack
            // override passed here.
            ServicesDispatcher.GetInstance().SendRequest(tradingModel, RequsetCallBack, ParserMode.Json);
        }

        private bool _ccountSwitchIsBusy;

        public bool AccountSwitchIsBusy {
            get {
                return _ccountSwitchIsBusy;
            }
            set {
                SetProperty(ref _ccountSwitchIsBusy, value);
            }
        }

        private string _internalID;


        /// <summary>
        /// Target account for a switch; the switch command does nothing while this is null, empty
        /// or whitespace.
        /// </summary>
        public string InternalID {
            get {
                return _internalID;
            }
            set {
                SetProperty(ref _internalID, value);
            }
        }

        Command _tradingAccountSwitchCommand;

        public Command TradingAccountSwitchCommand
        {
            get
            {
                return _tradingAccountSwitchCommand ?? (_tradingAccountSwitchCommand = new Command(async () => await ExecuteTradingAccountSwitchCommand(), () =>
                {
                    return !AccountSwitchIsBusy;
                }));
            }
        }

        async Task ExecuteTradingAccountSwitchCommand()
        {
            // Raised before the guard, while AccountSwitchIsBusy still holds its old value; the
            // busy flag itself is set in TradingAccountSwitchAction.
            TradingAccountSwitchCommand.ChangeCanExecute();

            if (!string.IsNullOrWhiteSpace(InternalID))
            {
                TradingAccountSwitchAction();
            }
        }

        void TradingAccountSwitchAction()
        {
            // Prevents a second POST until the switch response clears AccountSwitchIsBusy.
            if (AccountSwitchIsBusy)
                return;

            AccountSwitchIsBusy = true;
            TradingAccountSwitchReqModel tradingSwitchModel = new TradingAccountSwitchReqModel();
            tradingSwitchModel.InternalID = InternalID;

            tradingSwitchModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(tradingSwitchModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// One override serves both requests: it branches on the runtime type of the response, and
        /// the base handling runs first for every response.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);

            // The list is emptied before success is checked, so a failed or empty reload leaves no
            // rows from the previous load.
            if (model is TradingAccountRespModel)
            {
                //清除加载中的状态
                AccountList.Clear();
                var tradingResp = model as TradingAccountRespModel;
                if (tradingResp != null && tradingResp.IsSuccess)
                {
                    if (tradingResp.AccountList != null && tradingResp.AccountList.Count > 0)
                    {
                        IsEmpty = false;
                        IsError = false;
                        TradingAccountItem itemInfo = null;
                        foreach (var item in tradingResp.AccountList)
                        {
                            itemInfo = new TradingAccountItem();
                            var detailModel = item.AccountDetails;
                            // IsDefault is parsed through Utility.IsBoolean. The default account's
                            // switch button is hidden further down, since it is already active.
                            var isDefault = Utility.IsBoolean(item.IsDefault);

                            itemInfo.IsDefault = isDefault;
                            itemInfo.InternalID = item.InternalID;
                            // The parsed category selects the switch label, image, drawable
                            // selector and text colour below.
                            var category = StringEnums.GetEnum<AccountCategory>(item.Category);
                            itemInfo.Category = category;
                            itemInfo.DisplayName = item.DisplayName;
                            //交易币种标签
                            var currencyLabel = ThemeUtils.GetLabel(MarketID.CurrencyLabelID(RuntimeData.GetInstance().GetMarketID()));

                            if (detailModel != null)
                            {                               
                                itemInfo.NetEquity = Utility.FormatObject(detailModel.NetEquity);
                                itemInfo.CashBalance = Utility.FormatObject(detailModel.CashBalance);
                            }

                            itemInfo.IsVisibleSwitchBtn = !isDefault;

                            // Example: the "LabelSwitchTo" text followed by the category's own
                            // label, joined with no separator.
                            itemInfo.SwitchText = ThemeUtils.GetLabel("LabelSwitchTo")+ ThemeUtils.GetLabel(category.GetLabelID());
                            // Only RealAccount gets the real-account images and the header-title
                            // colour; every other category gets the virtual-account ones.
                            itemInfo.SwitchImageFile = (category == AccountCategory.RealAccount) ? "switch_to_real_bg": "switch_to_virtual_bg";
                            itemInfo.SwitchDrawableSelector = (category == AccountCategory.RealAccount) ? "switch_to_real_bg_drawable_selector" : "switch_to_virtual_bg_drawable_selector";
                            itemInfo.SwitchTextColor = (category == AccountCategory.RealAccount) ? ThemeUtils.GetColorByRscId("header_title_font_color") : ThemeUtils.GetColorByRscId("theme_font_color");
                            itemInfo.AccountConfig = item.AccountConfig;

                            AccountList.Add(itemInfo);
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
                else if (tradingResp != null && (tradingResp.ResponseStatus != ResponseStatus.InvalidSession))
                {
                    // Reached for failed responses other than InvalidSession. The server message
                    // is shown when it is non-empty, otherwise the "LabelNoRecord" text. A null or
                    // InvalidSession response leaves IsEmpty and IsError untouched.
                    if (tradingResp != null && !string.IsNullOrEmpty(tradingResp.Message))
                    {
                        EmptyNoticeText = model.Message;
                    }
                    else
                    {
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                    }

                    EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                    IsEmpty = true;
                    // IsEmpty together with IsError marks a failure, whereas the empty-list branch
                    // above sets IsError false.
                    IsError = true;
                }
                // Reset after every branch, including InvalidSession, so loading is always
                // re-enabled once a list response arrives.
                IsBusy = false;
                LoadTradingAccountCommand.ChangeCanExecute();
            }

            if(model is TradingAccountSwitchRespModel)
            {
                var switchResp = model as TradingAccountSwitchRespModel;
                // On success, LoginManager and RuntimeData are updated before the reload and the
                // message, so the refreshed list and the receivers of CHANGE_ACCOUNT_CATEGORY see
                // the new account. Failure only clears the busy flag.
                if (switchResp != null && switchResp.IsSuccess)
                {
                    //设置账户状态相关状态
                    UpdateRelatedTradingAccInfo(switchResp);
                    //刷新账户列表界面
                    LoadTradingAccountCommand.Execute(null);
                    //发送指令给首页刷新功能选项界面和账户选择界面
                    BaseMessageModel msgModel = new BaseMessageModel(RefreshMessageType.CHANGE_ACCOUNT_CATEGORY);
                    CurrentPage.Messenger.Send(msgModel);
                }

                AccountSwitchIsBusy = false;
                TradingAccountSwitchCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// 更新交易账户和行情相关状态
        /// </summary>
        /// <param name="pSwitchResp">P switch resp.</param>
        private void UpdateRelatedTradingAccInfo(TradingAccountSwitchRespModel pSwitchResp)
        {
            // Copies the switched account's category, display name, internal ID and broker ID into
            // the LoginManager singleton.
            LoginManager.GetInstance().TradingAccCategory = pSwitchResp.Category;
            LoginManager.GetInstance().TradingAccDisplayName = pSwitchResp.DisplayName;
            LoginManager.GetInstance().TradingAccSubID = pSwitchResp.InternalID;
            LoginManager.GetInstance().TradingBrokerID = pSwitchResp.BrokerID;
            // Recomputed after LoginManager has been updated, so the page header picks up the new
            // account's colour.
            CurrentPage.HeaderBackgroundColor = ThemeUtils.HeaderViewColor();
            //账户交易状态
            RuntimeData.GetInstance().UpdateTradingState(pSwitchResp.TradingState);

            //账户可交易商品
            if (pSwitchResp.AccountConfig!=null && pSwitchResp.AccountConfig.TradeProducts != null)
            {
                // Falls back to null when either AccountConfig or its TradeProducts is missing.
                RuntimeData.GetInstance().UpdateTradeProductsDic(pSwitchResp.AccountConfig.TradeProducts);
            }
            else
            {
                RuntimeData.GetInstance().UpdateTradeProductsDic(null);
            }
        }
    }
}
