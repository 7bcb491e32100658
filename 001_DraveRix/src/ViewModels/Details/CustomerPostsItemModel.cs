/*
 * Models one post in a customer's post list: its id, times, summary, pictures, like and comment
 * counts, and a favorite flag. Three setters derive display values: PicAttaches sets its
 * visibility, IsLike sets the like image and count colour, and the two count setters turn a zero
 * count into a prompt label.
 */
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;


namespace DraveRix.ViewModels.Details
{
	public class CustomerPostsItemModel:BaseDataObject
	{
		/// <summary>
		/// CommentId, CreateTimeLong, PostsCreateDateTime and PostsSummary are plain
		/// auto-properties that do not go through SetProperty.
		/// </summary>
		public string CommentId{set;get;}
		public string CreateTimeLong{get;set;}

		public string PostsCreateDateTime{ get; set; }

		public string PostsSummary{ get; set; }

		public string _picAttaches;

		public string PicAttaches {
			get {
				return _picAttaches;
			}
			set {
				SetProperty (ref _picAttaches, value);
				// Visible only for a non-null, non-empty attachment string.
				PicAttachesVisible = !string.IsNullOrEmpty (_picAttaches);
			}
		}


		private bool _picAttachesVisible;

		public bool PicAttachesVisible {
			get {
				return _picAttachesVisible;
			}
			set {
				SetProperty (ref _picAttachesVisible, value);
			}

		}


		private bool _isLike;

		public bool IsLike {
			get {
				return _isLike;
			}
			set {
				SetProperty (ref _isLike, value);
				// Set after SetProperty so both read the new _isLike: true gives like_bluehit and
				// theme_font_color, false gives like_icon and second_important_font_color.
				LikeImageSource = _isLike?ThemeUtils.GetImageSource("like_bluehit"):ThemeUtils.GetImageSource("like_icon");
				LikeCountTextColor = _isLike ? ThemeUtils.GetColorByRscId("theme_font_color") : ThemeUtils.GetColorByRscId("second_important_font_color");
			}
		}

		private ImageSource _likeImageSource;
		public ImageSource LikeImageSource {
			get
			{
				return _likeImageSource;
			}
			set
			{ SetProperty (ref _likeImageSource, value); }
		}

		private string _likeCount;

		public string LikeCount {
			get {
				return _likeCount;
			}
			set {
				SetProperty (ref _likeCount, value);
				// When Utility.ParseInt of the count gives 0, the text becomes the
				// LabelPostingLike label; any other result shows the raw count string unchanged.
				LikeCountText = Utility.ParseInt (LikeCount) == 0 ? ThemeUtils.GetLabel("LabelPostingLike") : LikeCount;

			}
		}

		private string _likeCountText;

		public string LikeCountText {
			get {
				return _likeCountText;
			}
			set {
				SetProperty (ref _likeCountText, value);
			}
		}


		private Color _likeCountTextColor;
		public Color LikeCountTextColor {
			get {
				return _likeCountTextColor;
			}
			set {
				SetProperty (ref _likeCountTextColor, value);
			}
		}

		private string _commentsCount;

		public string CommentsCount {
			get {
				return _commentsCount;
			}
			set {
				SetProperty (ref _commentsCount, value);
				// CommentsImageSource has no setter, so this writes the same comment_icon straight
				// to its field on every assignment. The text then follows the LikeCount zero rule,
				// using LabelPostingComment.
				_commentsImageSource = ThemeUtils.GetImageSource ("comment_icon");
				CommentsCountText = Utility.ParseInt(CommentsCount)==0? ThemeUtils.GetLabel("LabelPostingComment") : CommentsCount;
			}
		}

		private string _commentsCountText;

		public string CommentsCountText {
			get {
				return _commentsCountText;
			}
			set {
				SetProperty (ref _commentsCountText, value);
			}
		}


		private ImageSource _commentsImageSource;
		public ImageSource CommentsImageSource {
			get {
				return _commentsImageSource;

			}
		}


		private bool _favorite;

		public bool Favorite {
			get {
				return _favorite;
			}
			set {
				SetProperty (ref _favorite, value);
			}
		}

	}
}
