/*
 * Bindable item for one post or comment row, with InfoType saying which. Most properties raise
 * change notifications through SetProperty. Two setters derive display state: PostPicAttaches sets
 * picture visibility, and CommentIsDLike swaps the like icon and the count colour. IconAvatar,
 * CommentId, FeedsType and InfoType are plain auto-properties, so later changes to them do not
 * refresh a bound view.
 */
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Theme;
using static DraveRix.ViewModels.Details.PostDetailItemModel;
using Xamarin.Forms;
using DraveRix.Common;

namespace DraveRix.ViewModels.Details
{
    /// <summary>
	///帖子、评论
	/// </summary>
    public class PostDetailItemModel : BaseDataObject
    {
        private string _nickName;
        /// <summary>
        /// Plain auto-property with no change notification, unlike the notifying NickName below.
        /// </summary>
        public string IconAvatar { get; set; }

        public string NickName
        {
            get
            {
                return _nickName;
            }
            set
            {
                SetProperty(ref _nickName, value);
            }
        }
        /// <summary>
        /// Plain identifier with no notification; it only matters for code that reads it back.
        /// </summary>
        public string CommentId { get; set; }
        private string _commentTime;
        public string CommentTime
        {
            get
            {
                return _commentTime;
            }
            set
            {
                SetProperty(ref _commentTime, value);
            }
        }
        /// <summary>
        /// Second time field kept as a string next to CommentTime; the class does no conversion
        /// between them.
        /// </summary>
        private string _createTimeLong;
        public string CreateTimeLong
        {
            get
            {
                return _createTimeLong;
            }
            set
            {
                SetProperty(ref _createTimeLong, value);
            }
        }
        private string _postPicAttaches;
        public string PostPicAttaches
        {
            get
            {
                return _postPicAttaches;
            }
            set
            {
                SetProperty(ref _postPicAttaches, value);
                // Visibility follows IsNullOrEmpty, so null and "" hide the picture area, while a
                // whitespace-only value such as " " still shows it.
                PostPicAttachesVisible = !string.IsNullOrEmpty(_postPicAttaches);
            }
        }
        private bool _postPicAttachesVisible;
        public bool PostPicAttachesVisible
        {
            get { return _postPicAttachesVisible; }
            set
            {
                SetProperty(ref _postPicAttachesVisible, value);
            }
        }
        private string _postsOrCommentText;
        public string PostsOrCommentText
        {
            get
            {
                return _postsOrCommentText;
            }
            set
            {
                SetProperty(ref _postsOrCommentText, value);
            }
        }

        /// <summary>
        /// Five separate avatar slots, each bound on its own rather than through a collection;
        /// filling fewer leaves the rest null.
        /// </summary>
        private string _commentIconAvatar;
        public string CommentIconAvatar
        {
            get
            {
                return _commentIconAvatar;
            }
            set
            {
                SetProperty(ref _commentIconAvatar, value);
            }
        }
        private string _commentIconAvatar2;
        public string CommentIconAvatar2
        {
            get
            {
                return _commentIconAvatar2;
            }
            set
            {
                SetProperty(ref _commentIconAvatar2, value);
            }
        }
        private string _commentIconAvatar3;
        public string CommentIconAvatar3
        {
            get
            {
                return _commentIconAvatar3;
            }
            set
            {
                SetProperty(ref _commentIconAvatar3, value);
            }
        }
        private string _commentIconAvatar4;
        public string CommentIconAvatar4
        {
            get
            {
                return _commentIconAvatar4;
            }
            set
            {
                SetProperty(ref _commentIconAvatar4, value);
            }
        }
        private string _commentIconAvatar5;
        public string CommentIconAvatar5
        {
            get
            {
                return _commentIconAvatar5;
            }
            set
            {
                SetProperty(ref _commentIconAvatar5, value);
            }
        }

        /// <summary>
        /// Counts are held as strings, so the view shows whatever text the caller assigns; no
        /// arithmetic happens here.
        /// </summary>
        private string _commentCount;
        public string CommentCount
        {
            get
            {
                return _commentCount;
            }
            set
            {
                SetProperty(ref _commentCount, value);
            }
        }

        private string _likeCount;

        public string LikeCount
        {
            get
            {
                return _likeCount;
            }
            set
            {
                SetProperty(ref _likeCount, value);
            }
        }


        private bool _like;

        /// <summary>
        /// Notifying flag only; unlike CommentIsDLike, changing it swaps no image or colour.
        /// </summary>
        public bool Like
        {
            get
            {
                return _like;
            }
            set
            {
                SetProperty(ref _like, value);
            }
        }


        /// <summary>
        /// Notifying flag with no derived display state.
        /// </summary>
        private bool _favorite;
        public bool Favorite
        {
            get
            {
                return _favorite;
            }
            set
            {
                SetProperty(ref _favorite, value);
            }
        }

        private ImageSource _postLikeImageSource;
        /// <summary>
        /// Set by the caller; no setter in this class derives it.
        /// </summary>
        public ImageSource PostLikeImageSource
        {
            get
            {
                return _postLikeImageSource;
            }
            set
            {
                SetProperty(ref _postLikeImageSource, value);
            }
        }
        private string _postLikeString;
        public string PostLikeString
        {
            get
            {
                return _postLikeString;
            }
            set
            {
                SetProperty(ref _postLikeString, value);
            }
        }
        private bool _commentIsDLike;
        /// <summary>
        /// Setting true switches to the "like_bluehit" image and the theme_font_color count colour.
        /// Setting false returns to "like_icon" and second_important_font_color. Both derived
        /// properties follow on every set.
        /// </summary>
        public bool CommentIsDLike
        {
            get
            {
                return _commentIsDLike;
            }
            set
            {
                SetProperty(ref _commentIsDLike, value);
                LikeImageSource = _commentIsDLike ? ThemeUtils.GetImageSource("like_bluehit") : ThemeUtils.GetImageSource("like_icon");
                LikeCountTextColor = _commentIsDLike ? ThemeUtils.GetColorByRscId("theme_font_color") : ThemeUtils.GetColorByRscId("second_important_font_color");
            }
        }
        private bool _commentDLikeBusy;

        /// <summary>
        /// Notifying flag; nothing in this class reads it.
        /// </summary>
        public bool CommentDLikeBusy
        {
            get
            {
                return _commentDLikeBusy;
            }
            set
            {
                SetProperty(ref _commentDLikeBusy, value);
            }
        }
        private Xamarin.Forms.Color _likeCountTextColor;
        public Xamarin.Forms.Color LikeCountTextColor
        {
            get
            {
                return _likeCountTextColor;
            }
            set
            {
                SetProperty(ref _likeCountTextColor, value);
            }
        }

        private ImageSource _likeImageSource;
        public ImageSource LikeImageSource
        {
            get
            {
                return _likeImageSource;
            }
            set
            {
                SetProperty(ref _likeImageSource, value);
            }
        }

        /// <summary>
        /// Feed type, tagged with the shared request/response argument enum.
        /// </summary>
        public ReqOrRespArgType FeedsType { get; set; }

        public PostDetailType InfoType { get; set; }
        /// <summary>
        /// Separates a top-level post from a comment so one item type can serve both kinds of row.
        /// </summary>
        public enum PostDetailType
        {
            PostsType, CommentType
        }
    }
}
