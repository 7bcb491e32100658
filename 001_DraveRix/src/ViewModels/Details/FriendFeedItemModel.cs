/*
 * Represents one friend feed entry: who posted it, the comment text and pictures, and the comment,
 * favorite and like controls with their counts. Identity and content are plain auto-properties,
 * while the interactive state goes through SetProperty. Two setters also fill in theme-based icons
 * and colors when they run. Callers fill every property directly, and counts are stored as text.
 */
using DraveRix.Enums.String;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class FriendFeedItemModel : BaseDataObject
    {
        public string CustomerId
        {
            get;
            set;
        }

        public string IconAvatar
        {
            get;
            set;
        }

        public string NickName
        {
            get;
            set;
        }

        /// <summary>
        /// FeedsType uses the ReqOrRespArgType enum to tell entries apart; nothing in this class
        /// branches on it.
        /// </summary>
        public ReqOrRespArgType FeedsType
        {
            get;
            set;
        }

        public string CommentId
        {
            get;
            set;
        }

        public string CreateTimeLong
        {
            get;
            set;
        }

        public string CommentCreateTime
        {
            get;
            set;
        }

        public string CommentSummaryOrMsg
        {
            get;
            set;
        }

        public string PicAttaches
        {
            get;
            set;
        }

        /// <summary>
        /// PicAttachesVisible is not derived from PicAttaches, so the caller keeps the two in step.
        /// </summary>
        public bool PicAttachesVisible
        {
            get;
            set;
        }

        private bool _commentEnable;
        /// <summary>
        /// Whatever value is assigned, the setter also sets CommentsImageSource to the same
        /// comment_icon image, so the icon exists once CommentEnable has been set at least once.
        /// </summary>
        public bool CommentEnable
        {
            get => _commentEnable;
            set
            {
                SetProperty(ref _commentEnable, value);
                CommentsImageSource = ThemeUtils.GetImageSource("comment_icon");
            }
        }

        private ImageSource _commentsImageSource;
        public ImageSource CommentsImageSource
        {
            get => _commentsImageSource;
            set => SetProperty(ref _commentsImageSource, value);
        }

        private string _commentsCount;
        public string CommentsCount
        {
            get => _commentsCount;
            set => SetProperty(ref _commentsCount, value);
        }

        /// <summary>
        /// FavoriteEnable and LikeEnable are auto-properties, so they bypass SetProperty and any
        /// change handling in the base class.
        /// </summary>
        public bool FavoriteEnable
        {
            get;
            set;
        }

        private bool _favorite;
        public bool Favorite
        {
            get => _favorite;
            set => SetProperty(ref _favorite, value);
        }

        private string _favoritCounts;
        public string FavoritCounts
        {
            get => _favoritCounts;
            set => SetProperty(ref _favoritCounts, value);
        }

        public bool LikeEnable
        {
            get;
            set;
        }

        private bool _like;
        /// <summary>
        /// Setting Like also picks the like icon and count color: true gives like_bluehit with
        /// theme_font_color, and false gives like_icon with second_important_font_color. Both run
        /// on every assignment, even when the value is unchanged, and until Like is first assigned
        /// both keep their defaults.
        /// </summary>
        public bool Like
        {
            get => _like;
            set
            {
                SetProperty(ref _like, value);
                LikeImageSource = _like ? ThemeUtils.GetImageSource("like_bluehit") : ThemeUtils.GetImageSource("like_icon");
                LikeCountTextColor = _like ? ThemeUtils.GetColorByRscId("theme_font_color") : ThemeUtils.GetColorByRscId("second_important_font_color");
            }
        }

        private Color _likeCountTextColor;
        public Color LikeCountTextColor
        {
            get => _likeCountTextColor;
            set => SetProperty(ref _likeCountTextColor, value);
        }

        private ImageSource _likeImageSource;
        public ImageSource LikeImageSource
        {
            get => _likeImageSource;
            set => SetProperty(ref _likeImageSource, value);
        }

        public string _dlikeCounts;
        public string DlikeCounts
        {
            get => _dlikeCounts;
            set => SetProperty(ref _dlikeCounts, value);
        }

        public bool ReportEnabel
        {
            get;
            set;
        }
    }
}
