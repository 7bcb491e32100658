/*
 * Holds one portfolio subscription entry: account and subscription IDs, the account's avatar and
 * nickname, and the subscription's name. All of them go through SetProperty, and nothing is
 * derived.
 */
namespace DraveRix.ViewModels.Details
{
    public class PortfolioSubscriptionItem : BaseDataObject
    {
        /// <summary>
        /// AccountID and SubID are kept as strings and are not parsed or checked here.
        /// </summary>
        private string _accountID;
        public string AccountID
        {
            get => _accountID;
            set => SetProperty(ref _accountID, value);
        }

        private string _subID;
        public string SubID
        {
            get => _subID;
            set => SetProperty(ref _subID, value);
        }

        private string _accountAvatar;
        public string AccountAvatar
        {
            get => _accountAvatar;
            set => SetProperty(ref _accountAvatar, value);
        }

        private string _nickName;
        public string NickName
        {
            get => _nickName;
            set => SetProperty(ref _nickName, value);
        }

        private string _subName;
        public string SubName
        {
            get => _subName;
            set => SetProperty(ref _subName, value);
        }
    }
}
