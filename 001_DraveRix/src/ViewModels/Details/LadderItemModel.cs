/*
 * Holds one row of a ranking ladder: avatar, nickname and account-opening date, rank display,
 * broker link, gross result with its color, trade and follower counts, and a follow button. Every
 * property goes through SetProperty. Only IsSubscribe derives other values, setting the follow
 * button's image, selector, text and text color together. Every other field, including the gross
 * color and the rank and broker visibility flags, is set by the caller.
 */
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class LadderItemModel : BaseDataObject
    {
        private string _userAvatar;
        public string UserAvatar
        {
            get => _userAvatar;
		    set => SetProperty(ref _userAvatar, value);
        }

        private string _nickName;
        public string NickName
        {
            get => _nickName;
            set => SetProperty(ref _nickName, value);
        }

        private string _accOpenDate;
        public string AccOpenDate
        {
            get => _accOpenDate;
            set => SetProperty(ref _accOpenDate, value);
        }

        /// <summary>
        /// RankViewIsVisible and RankIconIsVisible are independent; nothing here links them, and
        /// the caller sets each along with RankText and RankIconSource.
        /// </summary>
        private bool _rankViewIsVisible;
        public bool RankViewIsVisible
        {
            get => _rankViewIsVisible;
            set => SetProperty(ref _rankViewIsVisible, value);
        }

        private string _rankText;
        public string RankText
        {
            get => _rankText;
            set => SetProperty(ref _rankText, value);
        }

        private bool _rankIconIsVisible;
        public bool RankIconIsVisible
        {
            get => _rankIconIsVisible;
            set => SetProperty(ref _rankIconIsVisible, value);
        }

        private ImageSource _rankIconSource;
        public ImageSource RankIconSource
        {
            get => _rankIconSource;
            set => SetProperty(ref _rankIconSource, value);
        }

        private bool _brokerIsVisible;
        public bool BrokerIsVisible
        {
            get => _brokerIsVisible;
            set => SetProperty(ref _brokerIsVisible, value);
        }

        /// <summary>
        /// BrokerUrl is kept as a string beside BrokerIsVisible, and the two are set independently.
        /// </summary>
        private string _brokerUrl;
        public string BrokerUrl
        {
            get => _brokerUrl;
            set => SetProperty(ref _brokerUrl, value);
        }
        
        /// <summary>
        /// GrossText and GrossTextColor are set separately; this class does not derive the color
        /// from the text.
        /// </summary>
        private string _grossText;
        public string GrossText
        {
            get => _grossText;
            set => SetProperty(ref _grossText, value);
        }

        private Color _grossTextColor;
        public Color GrossTextColor
        {
            get => _grossTextColor;
            set => SetProperty(ref _grossTextColor, value);
        }

        private string _tradeCountValue;
        public string TradeCountValue
        {
            get => _tradeCountValue;
            set => SetProperty(ref _tradeCountValue, value);
        }

        /// <summary>
        /// Follow button visibility is not tied to IsSubscribe; setting IsSubscribe changes how the
        /// button looks but not whether it shows.
        /// </summary>
        private bool _followingBtnIsVisible;
        public bool FollowingBtnIsVisible
        {
            get => _followingBtnIsVisible;
            set => SetProperty(ref _followingBtnIsVisible, value);
        }


        private string _followerValue;
        public string FollowerValue
        {
            get => _followerValue;
		    set => SetProperty(ref _followerValue, value);
        }

        private bool _isSubscribe;

        public bool IsSubscribe
        {
            get => _isSubscribe;
            // Sets four button properties from the flag: true gives following_n,
            // following_n_selector, the LabelSubscribed text and sys_label_font_color, and false
            // gives following, following_selector, LabelSubscribe and theme_font_color. They are
            // recomputed on each assignment and stay null or default until the first one.
            set
            {
                SetProperty(ref _isSubscribe, value);
                FollowingBtnImageFile = _isSubscribe ? "following_n" : "following";
                FollowingBtnDrawableSelector = _isSubscribe ? "following_n_selector" : "following_selector";
                FollowingBtnText = _isSubscribe ? ThemeUtils.GetLabel("LabelSubscribed") : ThemeUtils.GetLabel("LabelSubscribe");
                FollowingBtnTextColor = _isSubscribe ? ThemeUtils.GetColorByRscId("sys_label_font_color") : ThemeUtils.GetColorByRscId("theme_font_color");
            } 
        }

        private Color _followingBtnTextColor;
        public Color FollowingBtnTextColor
        {
            get => _followingBtnTextColor;
		    set => SetProperty(ref _followingBtnTextColor, value);
        }

        private string _followingBtnText;
        public string FollowingBtnText
        {
            get => _followingBtnText;
		    set => SetProperty(ref _followingBtnText, value);
        }

        private string _followingBtnImageFile;
        public string FollowingBtnImageFile
        {
            get => _followingBtnImageFile;
		    set => SetProperty(ref _followingBtnImageFile, value);
        }

        private string _followingBtnDrawableSelector;
        public string FollowingBtnDrawableSelector
        {
            get => _followingBtnDrawableSelector;
		    set => SetProperty(ref _followingBtnDrawableSelector, value);
        }

        /// <summary>
        /// UserID, SubID and SubDisplayName travel with the row; nothing in this class reads them.
        /// </summary>
        private string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }

        private string _subID;
        public string SubID
        {
            get => _subID;
            set => SetProperty(ref _subID, value);
        }

        private string _subDisplayName;
        public string SubDisplayName
        {
            get => _subDisplayName;
            set => SetProperty(ref _subDisplayName, value);
        }


    }
}
