/*
 * Holds the static lookup tables the dispatcher uses to route a request model to a service. The
 * static constructor fills Model2Service with one service name per listed ModelName value. It runs
 * before the first access to either field, so the first SendRequest call populates the table.
 * SendRequest reads this table by the request's Name and passes the service name to
 * App.svInstance.GetServletClassName to find the class to create. A model with no entry here is
 * ignored with a debug message.
 */
using System;
using System.Collections.Generic;
using DraveRix.Models;

namespace DraveRix.Services
{
    public class ServicesMapping
    {
        /// <summary>
        /// Keys are request model names and values are service names; as a public static field, any
        /// code may replace or change it.
        /// </summary>
        public static Dictionary<ModelName, String> Model2Service;
        public static Dictionary<String, AbsService> _Service2Instance;


        /// <summary>
        /// Instances carry no state; all data lives in the static fields.
        /// </summary>
        public ServicesMapping()
        {

        }
        /// <summary>
        /// Dictionary.Add throws on a repeated key. A duplicate ModelName here would make the type
        /// initializer fail, and every later access to ServicesMapping would then throw
        /// TypeInitializationException.
        /// </summary>
        static ServicesMapping()
        {
            Model2Service = new Dictionary<ModelName, String>();
            // Send compares its service name against the literal "HKSMobileLogin" to cache the
            // session cookie, so this value and that literal need to stay equal.
            Model2Service.Add(ModelName.LoginReqModel, "HKSMobileLogin");
            Model2Service.Add(ModelName.RegisterReqModel, "HKSMobileRegister");
            Model2Service.Add(ModelName.LogoutReqModel, "HKSMobileLogout");
            Model2Service.Add(ModelName.GetUserReqModel, "HKSMobileUserInfo");
            Model2Service.Add(ModelName.AmendUserReqModel, "HKSMobileUserAmend");
            Model2Service.Add(ModelName.EnterOrderReqModel, "HKSMobileEnterOrder");
            Model2Service.Add(ModelName.EnquiryOrderReqModel, "HKSMobileEnquiryOrder");
            Model2Service.Add(ModelName.CancelOrderReqModel, "HKSMobileCancelOrder");
            Model2Service.Add(ModelName.ModifyOrderReqModel, "HKSMobileModifyOrder");
            Model2Service.Add(ModelName.SpreadTableReqModel, "HKSMobileSpreadTable");
            Model2Service.Add(ModelName.InstrumentInfoReqModel, "HKSMobileInstrumentInfo");
            Model2Service.Add(ModelName.QuoteReqModel, "HKSMobileQuote");
            Model2Service.Add(ModelName.QuoteChartReqModel, "HKSMobileQuoteChart");
            Model2Service.Add(ModelName.QuotesReqModel, "HKSMobileQuotes");
            Model2Service.Add(ModelName.PortfoliosReqModel, "HKSMobilePortfolios");
            Model2Service.Add(ModelName.LanguageReqModel, "HKSMobileLanguage");
            Model2Service.Add(ModelName.UserFansReqModel, "HKSMobileUserFans");
            Model2Service.Add(ModelName.UserFollowsReqModel, "HKSMobileUserFollows");
            Model2Service.Add(ModelName.FriendFeedReqModel, "HKSMobileFriendFeed");
            Model2Service.Add(ModelName.SubscribeReqModel, "HKSMobileSubscribe");
            Model2Service.Add(ModelName.CaptchaReqModel, "HKSMobileCaptcha");
            Model2Service.Add(ModelName.LadderReqModel, "HKSMobileLadder");
            Model2Service.Add(ModelName.ChangePasswordReqModel, "HKSMobileChangePassword");
            Model2Service.Add(ModelName.RegisterDeviceReqModel, "HKSMobileRegisterDevice");
            Model2Service.Add(ModelName.ForgetPasswordReqModel, "HKSMobileForgetPassword");
            Model2Service.Add(ModelName.ResetPasswordReqModel, "HKSMobileResetPassword");
            Model2Service.Add(ModelName.RenewTradingStatusReqModel, "HKSMobileRenewTradingStatus");
            Model2Service.Add(ModelName.RegionReqModel, "HKSMobileRegion");
            Model2Service.Add(ModelName.IndexReqModel, "HKSMobileIndex");
            Model2Service.Add(ModelName.SearchReqModel, "HKSMobileSearch");
            Model2Service.Add(ModelName.NewsReqModel, "HKSMobileNews");
            Model2Service.Add(ModelName.DisclaimerReqModel, "HKSMobileDisclaimer");
            Model2Service.Add(ModelName.FavoriteStockReqModel, "HKSMobileFavoriteStock");
            Model2Service.Add(ModelName.FavoriteStockManageReqModel, "HKSMobileFavoriteStockManage");
            Model2Service.Add(ModelName.FavoriteItemsStockManageReqModel, "HKSMobileFavoriteItemsStockManage");
            Model2Service.Add(ModelName.CustomerPostsReqModel, "HKSMobileCustomerPosts");
            Model2Service.Add(ModelName.SendPostReqModel, "HKSMobileSendPost");
            Model2Service.Add(ModelName.PostDetailReqModel, "HKSMobilePostDetail");
            Model2Service.Add(ModelName.AllCommentReqModel, "HKSMobileAllComment");
            Model2Service.Add(ModelName.LikeOrFavoriteReqModel, "HKSMobileLikeOrFavorite");
            Model2Service.Add(ModelName.CommentForPostReqModel, "HKSMobileCommentForPost");
            Model2Service.Add(ModelName.MessagesReqModel, "HKSMobileMessages");
            Model2Service.Add(ModelName.BindingAccountReqModel, "HKSMobileBindingAccount");
            Model2Service.Add(ModelName.SpamReportOptionsReqModel, "HKSMobileSpamReportOptions");
            Model2Service.Add(ModelName.PostsFileReqModel, "HKSMobilePostsFile");
            Model2Service.Add(ModelName.BrokersReqModel, "HKSMobileBrokers");
            Model2Service.Add(ModelName.ReportReqModel, "HKSMobileReport");
            Model2Service.Add(ModelName.ReplyForCommentReqModel, "HKSMobileReplyForComment");
            Model2Service.Add(ModelName.BookMarkReqModel, "HKSMobileBookMark");
            Model2Service.Add(ModelName.CommentLikeMessagesReqModel, "HKSMobileCommentLikeMessages");
            Model2Service.Add(ModelName.CompetitionsReqModel, "HKSMobileCompetitions");
            Model2Service.Add(ModelName.SignPromotionReqModel, "HKSMobileSignPromotion");
            Model2Service.Add(ModelName.QueryPromotionReqModel, "HKSMobileQueryPromotion");
            Model2Service.Add(ModelName.BannerReqModel, "HKSMobileBanner");
            Model2Service.Add(ModelName.ObtainBindingVerifyCodeReqModel, "HKSMobileObtainBindingVerifyCode");
            Model2Service.Add(ModelName.BindingValidateReqModel, "HKSMobileBindingValidate");
            Model2Service.Add(ModelName.TradingAccountReqModel, "HKSMobileTradingAccount");
            Model2Service.Add(ModelName.TradingAccountSwitchReqModel, "HKSMobileTradingAccountSwitch");
            Model2Service.Add(ModelName.DepositWithdrawalEnquiryReqModel, "HKSMobileDepositWithdrawalEnquiry");
            Model2Service.Add(ModelName.DepositWithdrawalTransferReqModel, "HKSMobileDepositWithdrawalTransfer");
            Model2Service.Add(ModelName.PortfolioSubscriptionReqModel, "HKSMobilePortfolioSubscription");
            Model2Service.Add(ModelName.BrokerConfigReqModel, "HKSMobileBrokerConfig");
            Model2Service.Add(ModelName.CompetitionInfoReqModel, "HKSMobileCompetitionInfo");
            Model2Service.Add(ModelName.JoinCompetitionReqModel, "HKSMobileJoinCompetition");
            Model2Service.Add(ModelName.BulletinsReqModel, "HKSMobileBulletins");
            Model2Service.Add(ModelName.BulletinReadStatusReqModel, "HKSMobileBulletinReadStatus");
            // A new request type needs an entry here, plus a class name that
            // App.svInstance.GetServletClassName returns for its service name; without the entry
            // SendRequest drops the request.
            Model2Service.Add(ModelName.WatchlistAddCustomReqModel, "HKSMobileWatchlistAddCustom");
            Model2Service.Add(ModelName.WatchlistDeleteCustomReqModel, "HKSMobileWatchlistDeleteCustom");

            // Starts empty; nothing in this file fills or reads it.
            _Service2Instance = new Dictionary<String, AbsService>();

        }
    }
}
