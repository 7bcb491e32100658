/*
 * Loads one competition's details from the service layer, shows them as display strings, and lets
 * the user join the competition. LoadInfoCommand clears the fields and sends a Get request.
 * JoinCompetitionCommand sends a Post join request. Both requests pass RequsetCallBack as the
 * callback, and that override tells the two replies apart by response type. IsBusy gates loading
 * and IsJoinBusy gates joining: each is set before its request is sent and cleared in the
 * callback. Setting IsParticipate restyles the join button's text, colour and images as one step.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Models.RespModel;
using DraveRix.Extensions;
using Xamarin.Forms;
using DraveRix.Utils;
using DraveRix.Theme;
using DraveRix.Enums.Model;
using DraveRix.Common;
using DraveRix.ViewModels.Details;

namespace DraveRix.ViewModels.Competition
{
    public class CompetitionInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Competition identifier from the constructor; it goes into both the info request and the
        /// join request.
        /// </summary>
        private string mvCompetitionID;
        public CompetitionInfoViewModel(String pCompetitionID)
        {
            mvCompetitionID = pCompetitionID;
        }

        /// <summary>
        /// Bindable flag with change notification; nothing in this class assigns it.
        /// </summary>
        private bool _joinBtnIsVisible;
        public bool JoinBtnIsVisible
        {
            get
            {
                return _joinBtnIsVisible;
            }
            set
            {
                SetProperty(ref _joinBtnIsVisible, value);
            }
        }
        private bool _isParticipate;
        /// <summary>
        /// Participation state; the setter keeps the four join-button properties in step with it.
        /// </summary>
        public bool IsParticipate
        {
            get
            {
                return _isParticipate;
            }
            set
            {
                // The four assignments below run on every set, so setting false restores the plain
                // join styling just as true applies the registered styling.
                SetProperty(ref _isParticipate, value);
                JoinBtnText = _isParticipate ? ThemeUtils.GetLabel("LabelCompetitionRegistered") : ThemeUtils.GetLabel("LabelJoin");
                JoinBtnTextColor = _isParticipate ? ThemeUtils.GetColorByRscId("theme_font_color") : Color.White;
                // These strings are image and drawable-selector resource names passed on to the
                // view as they stand.
                JoinBtnImageFile = _isParticipate ? "deposit_btn" : "comfirm_long_bg";
                JoinBtnDrawableSelector = _isParticipate ? "deposit_btn_selector" : "comfirm_long_bg_drawable_selector";
            }
        }

        private string _joinBtnText;
        public string JoinBtnText
        {
            get
            {
                return _joinBtnText;
            }
            set
            {
                SetProperty(ref _joinBtnText, value);
            }
        }
        private Color _joinBtnTextColor;

        public Color JoinBtnTextColor
        {
            get
            {
                return _joinBtnTextColor;
            }
            set
            {
                SetProperty(ref _joinBtnTextColor, value);
            }
        }
        private string _joinBtnImageFile;
        public string JoinBtnImageFile
        {
            get
            {
                return _joinBtnImageFile;
            }
            set
            {
                SetProperty(ref _joinBtnImageFile, value);
            }
        }
        private string _joinBtnDrawableSelector;
        public string JoinBtnDrawableSelector
        {
            get
            {
                return _joinBtnDrawableSelector;
            }
            set
            {
                SetProperty(ref _joinBtnDrawableSelector, value);
            }
        }
        /// <summary>
        /// Poster value copied from the info response.
        /// </summary>
        private string _posterAttaches;

        public string PosterAttaches
        {
            get
            {
                return _posterAttaches;
            }
            set
            {
                SetProperty(ref _posterAttaches, value);
            }
        }
        private string _introduction;
        public string Introduction
        {
            get
            {
                return _introduction;
            }
            set
            {
                SetProperty(ref _introduction, value);
            }
        }
        /// <summary>
        /// Formatted fund text, or "-" when the response has no fund.
        /// </summary>
        private string _initialFund;

        public string InitialFund
        {
            get
            {
                return _initialFund;
            }
            set
            {
                SetProperty(ref _initialFund, value);
            }
        }
        /// <summary>
        /// Localised market label for the competition's products, or "-" when no market could be
        /// resolved.
        /// </summary>
        private string _typeOfProducts;
        public string TypeOfProducts
        {
            get
            {
                return _typeOfProducts;
            }
            set
            {
                SetProperty(ref _typeOfProducts, value);
            }
        }
        /// <summary>
        /// Registration period as "start" + LabelTo text + "end", or "-".
        /// </summary>
        private string _registration;
        public string Registration
        {
            get
            {
                return _registration;
            }
            set
            {
                SetProperty(ref _registration, value);
            }
        }
        /// <summary>
        /// Competition (activity) period, built like Registration.
        /// </summary>
        private string _competition;

        public string Competition
        {
            get
            {
                return _competition;
            }
            set
            {
                SetProperty(ref _competition, value);
            }
        }

        /// <summary>
        /// Empties the six display strings so values from an earlier load don't stay on screen
        /// while a new request is in flight.
        /// </summary>
        private void ClearPageData()
        {
            PosterAttaches = string.Empty;
            Introduction = string.Empty;
            InitialFund = string.Empty;
            TypeOfProducts = string.Empty;
            Registration = string.Empty;
            Competition = string.Empty;
        }
        #region load info
        Command loadInfoCommand;
        public Command LoadInfoCommand
        {
            // Created lazily on first read; CanExecute returns !IsBusy, so the bound control
            // disables while a load is pending.
            get { return loadInfoCommand ?? (loadInfoCommand = new Command(async () => await ExecuteLoadInfoCommand(), () => { return !IsBusy; })); }
        }
        /// <summary>
        /// Asks the command to re-check CanExecute, clears the page, then starts the request;
        /// nothing here waits for the reply.
        /// </summary>
        async Task ExecuteLoadInfoCommand()
        {
            LoadInfoCommand.ChangeCanExecute();
            ClearPageData();
            LoadInfoAction();
        }
        private void LoadInfoAction()
        {
            // Guard against a second load while one is pending; IsBusy is reset only when a
            // CompetitionInfoRespModel reaches RequsetCallBack.
            if (IsBusy)
                return;
            IsBusy = true;

            var req = new CompetitionInfoReqModel();
            req.CompetitionID = mvCompetitionID;
            req.ReqMode = AbsReqModel.RequstMode.Get;

            // The reply is parsed as JSON and delivered to RequsetCallBack, which shares the join
            // path.
            ServicesDispatcher.GetInstance().SendRequest(req, RequsetCallBack, ParserMode.Json);
        }

        #endregion
        #region isJoinBusy

        /// <summary>
        /// Separate busy flag for joining, so a pending info load does not block a join and the
        /// reverse.
        /// </summary>
        private bool _isJoinBusy;
        public bool IsJoinBusy
        {
            get
            {
                return _isJoinBusy;
            }
            set
            {
                SetProperty(ref _isJoinBusy, value);
            }
        }

        #endregion
        #region Join Competition
        private Command joinCompetitionCommand;
        public Command JoinCompetitionCommand
        {
            // Same lazy pattern as LoadInfoCommand, but gated on IsJoinBusy.
            get { return joinCompetitionCommand ?? (joinCompetitionCommand = new Command(async () => await ExecuteJoinCompetitionCommand(), () => { return !IsJoinBusy; })); }
        }
        async Task ExecuteJoinCompetitionCommand()
        {
            JoinCompetitionCommand.ChangeCanExecute();
            JoinCompetitionAction();
        }
        private void JoinCompetitionAction()
        {
            // Drops repeated taps while a join request is pending.
            if (IsJoinBusy)
                return;
            IsJoinBusy = true;

            var req = new JoinCompetitionReqModel();
            req.CompetitionID = mvCompetitionID;
            // The join type is the string value of the JOIN_TRADING_ACTIVITY enum member.
            req.JoinType = ReqOrRespArgType.JOIN_TRADING_ACTIVITY.GetStringValue();
            req.ReqMode = AbsReqModel.RequstMode.Post;

            ServicesDispatcher.GetInstance().SendRequest(req, RequsetCallBack, ParserMode.Json);
        }
        #endregion
        /// <summary>
        /// The single callback for both requests. The base handler runs first, then the response
        /// type picks the branch.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is CompetitionInfoRespModel)
            {
                var competitionInfo = (model as CompetitionInfoRespModel);
                PosterAttaches = competitionInfo.Poster;
                Introduction = competitionInfo.Description;

                string exchange = string.Empty;

                // Only the first trade product's exchange is used. A null or empty list leaves
                // exchange as an empty string.
                var tradeProducts = competitionInfo.TradeProducts;

                if (tradeProducts != null)
                {
                    if (tradeProducts.Count > 0)
                    {
                        exchange = tradeProducts[0].Exchange;
                    }
                }

                // The resolved market drives both the product label and the currency suffix. A
                // null market gives "-" and no suffix.
                var marketId = MarketID.ValueOf(exchange);

                string currencyLabelTxt = marketId == null ? string.Empty : ThemeUtils.GetLabel(MarketID.CurrencyLabelID(marketId));

                TypeOfProducts = (marketId == null) ? "-" : ThemeUtils.GetLabel(MarketID.MarketLabelID(marketId));
                // A blank fund shows "-". Otherwise the value is passed to Utility.FormatObject
                // with a two-decimal, thousands-grouped pattern, and the currency label is
                // appended directly after it.
                InitialFund = string.IsNullOrWhiteSpace(competitionInfo.InitialFund) ? "-" : Utility.FormatObject(competitionInfo.InitialFund, "###,###,##0.00") + currencyLabelTxt;

                // If either end of the range is blank, the whole range shows "-". Both ends use
                // the yyyy.MM.dd pattern and are joined by the LabelTo text.
                if (string.IsNullOrWhiteSpace(competitionInfo.RegistrationStartTime) || string.IsNullOrWhiteSpace(competitionInfo.RegistrationEndTime))
                {
                    Registration = "-";
                }
                else
                {
                    Registration = Utility.LongTimeFormat(competitionInfo.RegistrationStartTime, "yyyy.MM.dd") + ThemeUtils.GetLabel("LabelTo") + Utility.LongTimeFormat(competitionInfo.RegistrationEndTime, "yyyy.MM.dd");
                }
                if (string.IsNullOrWhiteSpace(competitionInfo.ActivityStartTime) || string.IsNullOrWhiteSpace(competitionInfo.ActivityEndTime))
                {
                    Competition = "-";
                }
                else
                {
                    Competition = Utility.LongTimeFormat(competitionInfo.ActivityStartTime, "yyyy.MM.dd") + ThemeUtils.GetLabel("LabelTo") + Utility.LongTimeFormat(competitionInfo.ActivityEndTime, "yyyy.MM.dd");
                }
                // Clearing IsBusy here re-enables the load path only after the info reply has been
                // applied.
                IsBusy = false;
            }
            if(model is JoinCompetitionRespModel)
            {
                // Only a successful join marks participation and notifies other pages; a failed
                // join changes nothing visible here.
                if ((model as JoinCompetitionRespModel).IsSuccess)
                {
                    IsParticipate = true;
                    BaseMessageModel msgBody = new BaseMessageModel(Enums.RefreshMessageType.JOIN_COMPETITION);
                    msgBody.IsParticipate = true;
                    // Broadcasts a JOIN_COMPETITION refresh message carrying IsParticipate = true
                    // through the current page's messenger, so listeners can update their own
                    // state.
                    CurrentPage.Messenger.Send(msgBody, null);
                }
                // Cleared whether or not the join succeeded, so the user can retry after a
                // failure.
                IsJoinBusy = false;
                // Re-evaluates CanExecute now that IsJoinBusy is false, so the join control
                // re-enables.
                joinCompetitionCommand.ChangeCanExecute();
            }
        }
    }
}
