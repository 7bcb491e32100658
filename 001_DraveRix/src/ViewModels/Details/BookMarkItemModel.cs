/*
 * Models one bookmarked item: the owner's avatar and nickname, the bookmark kind, the comment's
 * id, time and text, and the comment, like and favorite state shown beside it. Plain
 * auto-properties hold the fixed data, and the properties with backing fields go through the
 * inherited SetProperty. The CommentEnable and Like setters also fill the image and colour
 * properties that follow from them, so a later assignment of either overwrites any value set
 * directly on those derived properties.
 */
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.Theme;
 
namespace DraveRix.ViewModels.Details
{
	public class BookMarkItemModel: BaseDataObject
	{
		public BookMarkItemModel()
		{

		}

		//每个业务自己有不同的数据信息，直接复用即可
		public string IconAvatar{get;set;}
		public string NickName{get;set;}

		public ReqOrRespArgType BookMarkType{get;set;}

		/*--------------comment自己独立数据------------------------------*/
		public string CommentId{get;set;}

		//不能用dateTime，因为还需要总时间戳
		public string CommentCreateTime{ get;set; }
		public string CommentSummaryOrMsg{ get;set; }
		/*--------------------------------------------------------------*/

		/*-------------comment 和like   的收藏内容-----------------------*/
		private bool _commentEnable;

		public bool CommentEnable {
			get {
				return _commentEnable;
			}
			// Whatever the value, the setter assigns the same comment_icon image; only
			// _commentEnable differs between true and false.
			set {
				SetProperty (ref _commentEnable, value);
				CommentsImageSource = ThemeUtils.GetImageSource ("comment_icon");
			}
		}

		private ImageSource _commentsImageSource;
		public ImageSource CommentsImageSource {
			get {
				return _commentsImageSource;
			}
			set {
				SetProperty (ref _commentsImageSource, value);
			}
		}

		private string _commentsCount;
		public string CommentsCount {
			get {
				return _commentsCount;
			}
			set {
				SetProperty (ref _commentsCount, value);
			}
		}

		/// <summary>
		/// Plain flag with no backing field; unlike Like, it drives no derived value.
		/// </summary>
		public bool LikeEnable { get; set; }

		private bool _like;
		public bool Like {
			get {
				return _like;
			}
			// SetProperty runs first so both derived values read the new _like, and they are
			// recomputed on every assignment, even an unchanged one: true gives like_bluehit with
			// theme_font_color, false gives like_icon with second_important_font_color.
			set {
				SetProperty (ref _like, value);
				LikeImageSource = _like ? ThemeUtils.GetImageSource ("like_bluehit") : ThemeUtils.GetImageSource ("like_icon");
				LikeCountTextColor = _like ? ThemeUtils.GetColorByRscId ("theme_font_color") : ThemeUtils.GetColorByRscId ("second_important_font_color");
			}
		}

		private bool _dlikeBusy;
		public bool DLikeBusy {
			get {
				return _dlikeBusy;
			}
			set {
				SetProperty (ref _dlikeBusy, value);
			}
		}

		private ImageSource _likeImageSource;
		public ImageSource LikeImageSource {
			get {
				return _likeImageSource;
			}
			set {
				SetProperty (ref _likeImageSource, value);
			}
		}

		public string _likeCounts;
		public string LikeCounts {
			get {
				return _likeCounts;
			}
			set {
				SetProperty (ref _likeCounts, value);
			}
		}

		public Color _likeCountTextColor;
		public Color LikeCountTextColor {
			get {
				return _likeCountTextColor;
			}
			set {
				SetProperty (ref _likeCountTextColor, value);
			}
		}
		/*-----------------------------------------------------------*/


		/*-------------新闻收藏----------------*/
		private bool _favoriteBusy;
		public bool FavoriteBusy {
			get {
				return _favoriteBusy;
			}
			set {
				SetProperty (ref _favoriteBusy, value);
			}
		}
		/*----------------------------------*/
	}


}
