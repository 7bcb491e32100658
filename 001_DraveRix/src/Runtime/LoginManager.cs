/*
 * Keeps the signed-in user's state in a process-wide singleton: the login response, a cookie whose
 * presence alone decides IsLogin, and properties that read or write fields of the user's sub
 * trading account and broker info. Those properties fall back to empty, or "-", when the parts are
 * absent. Setting CurrentUser notifies the registered INotifiable<bool> subscribers with this
 * manager as the message. It then syncs TradingAccCategory, which resets the status bar colour,
 * and sends a CHANGE_ACCOUNT_CATEGORY message of the kind AbsPage handles. It also maps
 * account-opening support and state strings to AccountOpenStateEnum.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Models.RespModel;
using DraveRix.ViewModels;
using DraveRix.Enums;
using DraveRix.Utils;

namespace DraveRix.Runtime
{
    /// <summary>
    /// Acts as its own message: GetMessageObject returns IsLogin() and GetMessageType returns
    /// TOPIC_LOGIN.
    /// </summary>
    public class LoginManager : INotifyMessage<bool>
    {
        static LoginManager svInstance;

        private string mvCookie = string.Empty;
        private LoginRespModel mvCurrentUser;

        /// <summary>
        /// Keyed by the subscriber's ToString(), so there is one entry per distinct string and the
        /// last subscriber added wins.
        /// </summary>
        private Dictionary<string, INotifiable<bool>> mvNotifiableSubcribersDic;

        private LoginManager()
        {
            mvNotifiableSubcribersDic = new Dictionary<string, INotifiable<bool>>();
        }
        public static LoginManager GetInstance()
        {
            // Locks on the Type object on every call, not only the first, so concurrent first
            // calls still create a single instance.
            lock (typeof(LoginManager))
            {
                if (svInstance == null)
                {
                    svInstance = new LoginManager();
                }
                return svInstance;
            }
        }

        public LoginRespModel CurrentUser
        {
            set
            {
                // Notifies unless both the old and new users are null: assigning null twice is
                // silent, but reassigning a non-null user notifies again. Subscribers already see
                // the new user, since the field is set before the call.
                bool isNotify = mvCurrentUser == null && value == null ? false : true;
                mvCurrentUser = value;
                if (isNotify)
                {
                    NotifySubscribers();
                }

                // Writing TradingAccCategory copies the sub account's own Category back onto it.
                // The setter still runs the status bar reset, including for a null user.
                if (mvCurrentUser == null)
                {
                    TradingAccCategory = string.Empty;
                }
                else
                {
                    if (mvCurrentUser.SubTradingAcc != null)
                    {
                        TradingAccCategory = mvCurrentUser.SubTradingAcc.Category;
                    }
                    else
                    {
                        TradingAccCategory = string.Empty;
                    }
                }
                // Sent after every assignment, even null over null.
                BaseMessageModel pMessageModel = new BaseMessageModel(RefreshMessageType.CHANGE_ACCOUNT_CATEGORY);
                (new MessengerCenter()).Send<BaseMessageModel>(pMessageModel, null);
            }
            get
            {
                return mvCurrentUser;
            }
        }

        /// <summary>
        /// Token, SessionID and UserID all return an empty string while no user is set.
        /// </summary>
        public string Token
        {
            get
            {
                if (CurrentUser == null)
                {
                    return "";
                }
                return CurrentUser.Token;
            }
        }

        public string SessionID
        {
            get
            {
                if (CurrentUser == null)
                {
                    return "";
                }
                return CurrentUser.SessionID;
            }
        }

        public string Avatar
        {
            get; set;
        }

        public string UserID
        {
            get
            {
                if (CurrentUser == null)
                {
                    return "";
                }
                return CurrentUser.ID;
            }
        }

        /// <summary>
        /// The setter does nothing when there is no user or no sub account.
        /// </summary>
        public string ClientID
        {
            get
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    return this.mvCurrentUser.SubTradingAcc.ClientID;
                }
                return string.Empty;
            }
            set
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    this.mvCurrentUser.SubTradingAcc.ClientID = value;
                }
            }
        }

        public TradingAccStatus ClientStatus
        {
            get
            {
                // Active only for a non-empty ClientID other than "N/A". With no user or no sub
                // account, ClientID is empty, so the status is InActive.
                if (!string.IsNullOrEmpty(ClientID) && !"N/A".Equals(ClientID))
                {
                    return TradingAccStatus.Active;
                }
                return TradingAccStatus.InActive;
            }
        }

        /// <summary>
        /// Clearing the cookie to null or empty also clears Avatar, but CurrentUser is kept.
        /// </summary>
        public string Cookie
        {
            get
            {
                return mvCookie;
            }
            set
            {
                mvCookie = value;
                if (string.IsNullOrEmpty(mvCookie))
                {
                    this.Avatar = "";
                }
            }
        }

        public string TradingAccCategory
        {
            get
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    return this.mvCurrentUser.SubTradingAcc.Category;
                }
                return string.Empty;
            }
            // Every set calls ResetStatusBarColor through DependencyService, so an
            // ICrossPlatformServices implementation must be registered.
            set
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    this.mvCurrentUser.SubTradingAcc.Category = value;
                }
                DependencyService.Get<ICrossPlatformServices>().ResetStatusBarColor();
            }
        }

        public string TradingAccDisplayName
        { 
            get
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    return this.mvCurrentUser.SubTradingAcc.DisplayName;
                }
                // "-" is shown in place of a name when there is no sub account.
                return "-";
            }
            set
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    this.mvCurrentUser.SubTradingAcc.DisplayName = value;
                }
            }
        }

        public string TradingAccSubID
        {
            get
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    return this.mvCurrentUser.SubTradingAcc.InternalID;
                }
                return string.Empty;
            }
            set
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.SubTradingAcc != null)
                {
                    this.mvCurrentUser.SubTradingAcc.InternalID = value;
                }
            }
        }

        public string TradingBrokerID
        {
            get
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.BrokerInfo != null)
                {
                    return this.mvCurrentUser.BrokerInfo.BrokerID;
                }
                return string.Empty;
            }
            set
            {
                if (this.mvCurrentUser != null && this.mvCurrentUser.BrokerInfo != null)
                {
                    this.mvCurrentUser.BrokerInfo.BrokerID = value;
                }
            }
        }

        /// <summary>
        /// A null subscriber is ignored, and an existing entry with the same key is replaced.
        /// </summary>
        public void AddSubscriber(INotifiable<bool> pLoginSubsciber)
        {
            if (pLoginSubsciber != null)
            {
                if (mvNotifiableSubcribersDic.ContainsKey(pLoginSubsciber.ToString()))
                {
                    mvNotifiableSubcribersDic.Remove(pLoginSubsciber.ToString());
                }
                mvNotifiableSubcribersDic.Add(pLoginSubsciber.ToString(), pLoginSubsciber);
            }
        }

        /// <summary>
        /// Returns false for null or when no entry has that key.
        /// </summary>
        public bool RemoveSubscriber(INotifiable<bool> pLoginSubsciber)
        {
            return pLoginSubsciber != null ? mvNotifiableSubcribersDic.Remove(pLoginSubsciber.ToString()) : false;
        }

        /// <summary>
        /// Login depends only on the cookie, not on CurrentUser, so a user can be set while IsLogin
        /// is false.
        /// </summary>
        public bool IsLogin()
        {
            if (!string.IsNullOrEmpty(Cookie))
            { 
                return true;
            }
            return false;
        }

        public bool IsEmailVerified
        {
            get
            {
                // True only when a user and VerifyInfo exist and Utility.IsBoolean accepts the
                // stored flag. The setter stores "Y" or "N", creates VerifyInfo if missing, and
                // does nothing without a user.
                return mvCurrentUser != null && mvCurrentUser.VerifyInfo != null && Utility.IsBoolean(mvCurrentUser.VerifyInfo.IsEmailVerified);
            }
            set
            {
                if (mvCurrentUser != null)
                {
                    if (mvCurrentUser.VerifyInfo == null)
                    {
                        VerifyInfoMode lvInfo = new VerifyInfoMode();
                        mvCurrentUser.VerifyInfo = lvInfo;
                    }
                    mvCurrentUser.VerifyInfo.IsEmailVerified = value ? "Y" : "N";
                }
            }
        }

        /// <summary>
        /// Each callback is wrapped in try/catch, so an exception from one subscriber does not stop
        /// the others from being notified.
        /// </summary>
        void NotifySubscribers()
        {
            foreach (INotifiable<bool> pUserStateSubscriber in mvNotifiableSubcribersDic.Values)
            {
                if (pUserStateSubscriber != null)
                {
                    try
                    {
                        pUserStateSubscriber.OnNotifiabled(this);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public bool GetMessageObject()
        {
            return IsLogin();
        }

        public MessageType GetMessageType()
        {
            return MessageType.TOPIC_LOGIN;
        }

        /// <summary>
        /// pBrokerModel must not be null; its two fields go to the string overload.
        /// </summary>
        public AccountOpenStateEnum AccOpenStateEnum(BrokerRespModel pBrokerModel)
        {
            return AccOpenStateEnum(
                pBrokerModel.SupportAccountOpening,
                pBrokerModel.AccountState
            );
        }

        /// <summary>
        /// A blank state gives AccountOpen when Utility.IsBoolean accepts the support flag, else
        /// StateEmpty. "Step2" gives AccountOpen, "Ready" gives ServiceCenter, and any other state,
        /// such as "Done", gives StateEmpty. Matching is case-sensitive.
        /// </summary>
        public AccountOpenStateEnum AccOpenStateEnum(string pIsSupportOpening, string pAccountState)
        {
            bool isSupporting = Utility.IsBoolean(pIsSupportOpening);
            if (string.IsNullOrWhiteSpace(pAccountState))
            {
                return isSupporting ? AccountOpenStateEnum.AccountOpen : AccountOpenStateEnum.StateEmpty;
            }

            if (pAccountState.StartsWith("Step"))
            {
                return AccountOpenStateEnum.AccountOpen;
            }
            else if (
                "Processed".Equals(pAccountState) ||
                "Notified".Equals(pAccountState) ||
                "Ready".Equals(pAccountState) ||
                "Checking".Equals(pAccountState) 
            )
            {
                return AccountOpenStateEnum.ServiceCenter;
            }

            return AccountOpenStateEnum.StateEmpty;
        }

        public bool AccOpenIsAllow
        {
            get; set;
        }
    }
}
