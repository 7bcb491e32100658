/*
 * Models one community feed entry: the author, the post's title, text, time and pictures, its
 * comment, like and favorite counts and flags, and, for instrument posts, the instrument, its
 * price change and a copy-trade button. Most fields are plain auto-properties filled by the
 * caller. The Like and RawBS setters also fill the image, colour and text properties that follow
 * from them, so a later assignment of either overwrites those derived values.
 */
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.Theme;
 
namespace DraveRix.ViewModels.Details
{
	/// <summary>
	/// The empty constructor adds nothing; the base constructor still assigns a new GUID Id.
	/// </summary>
	public class CommunityItemModel: BaseDataObject
	{
		public CommunityItemModel()
		{

		}

		/*---------------动态内容数据-------------------------*/

		//标题、简介分布布局时， 评论内容需要的高度用来计算右侧布局的对齐方式  全部都将产品确定好为准， 调整的时候修改以下2个参数
		public double CommentTitleHeight{ get; set; }
		public double CommentDescriptHeight{ get; set; }
		/// <summary>
		/// Like the two heights above, these sizes are only stored; nothing in this class computes
		/// or reads them.
		/// </summary>
		public double CommentInfoHeight{ get; set; } 
		public double RightLayoutWidth{ get; set; } 
		public double TitleAndDescriptLayoutWidth{ get; set; } 

		//每个业务自己有不同的数据信息，直接复用即可
		public string CustomerId {get;set;}
		public string IconAvatar{get;set;}
		public string NickName{get;set;}
		public string RawInternalID{get;set;}
		public string RawAccountName{get;set;}

		public ReqOrRespArgType FeedsType{get;set;}
		/*--------------comment自己独立数据------------------------------*/
		public string CommentId{get;set;}
		public string CreateTimeLong{get;set;}
		//不能用dateTime，因为还需要总时间戳
		public string CommentCreateTime{ get;set; }
		public string CommentTitle{ get;set; }
		/// <summary>
		/// Not derived from CommentTitle. The caller sets it, so an empty title stays visible
		/// unless this flag is set to false.
		/// </summary>
		public bool CommentTitleIsVisible{get;set;}
		public string CommentSummaryOrMsg{ get;set; }
		public string PicAttaches{ get;set; }
		/// <summary>
		/// Likewise independent of PicAttaches, which is a plain string here.
		/// </summary>
		public bool PicAttachesVisible{get;set;}
		/*--------------------------------------------------------------*/


		/*-------------comment 和like   的收藏内容-----------------------*/
		private bool _commentEnable;

		public bool CommentEnable {
			get {
				return _commentEnable;
			}
			// True and false both assign the same comment_icon image.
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

		private bool _favorite;
		public bool Favorite {
			get {
				return _favorite;
			}
			set {
				SetProperty (ref _favorite, value);
			}
		}

		/// <summary>
		/// FavoriteEnable, LikeEnable and ReportEnabel are plain flags with no derived values,
		/// unlike Like.
		/// </summary>
		public bool FavoriteEnable { get; set; }

		private string _favoritCounts;
		public string FavoritCounts {
			get {
				return _favoritCounts;
			}
			set {
				SetProperty (ref _favoritCounts, value);
			}
		}



		private bool _like;
		public bool Like {
			get {
				return _like;
			}
			// Derived values come after SetProperty so they read the new _like, and they are reset
			// on every assignment: true gives like_bluehit and theme_font_color, false gives
			// like_icon and second_important_font_color.
			set {
				SetProperty (ref _like, value);
				LikeImageSource = _like ? ThemeUtils.GetImageSource ("like_bluehit") : ThemeUtils.GetImageSource ("like_icon");
				LikeCountTextColor = _like ? ThemeUtils.GetColorByRscId ("theme_font_color") : ThemeUtils.GetColorByRscId ("second_important_font_color");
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

		public bool LikeEnable { get; set; }

		private ImageSource _likeImageSource;
		public ImageSource LikeImageSource {
			get {
				return _likeImageSource;
			}
			set {
				SetProperty (ref _likeImageSource, value);
			}
		}

		private string _dlikeCounts;
		/// <summary>
		/// Stored as given; the Like setter leaves it unchanged, so the caller updates the count
		/// itself.
		/// </summary>
		public string DlikeCounts {
			get {
				return _dlikeCounts;
			}
			set {
				SetProperty (ref _dlikeCounts, value);
			}
		}

		public bool ReportEnabel{get;set;}
		/*-----------------------------------------------------------*/


		/*----------------股票类目标带出来的内容---------------------*/
		private string _rawInstrumentID;
		public string RawInstrumentID {
			get {
				return _rawInstrumentID;
			}
			set {
				SetProperty (ref _rawInstrumentID, value);
			}
		}

		private string _rawInstrumentName;
		public string RawInstrumentName {
			get {
				return _rawInstrumentName;
			}
			set {
				SetProperty (ref _rawInstrumentName, value);
			}
		}

		private Side _rawBS;
		public Side RawBS {
			get {
				return _rawBS;
			}
			set {
				SetProperty (ref _rawBS, value);
				// Side.Buy gives the copy-buy label, any other
				// value the copy-sell label.
				BSCopyBtnText = (RawBS == Side.Buy) ? ThemeUtils.GetLabel ("LabelCopyBuy") : ThemeUtils.GetLabel ("LabelCopySell");
				// The colour follows the same test: Side.Buy takes the buy price text colour, and
				// any other side takes the sell colour.
				BSCopyBtnTextColor = RawBS == Side.Buy ? ThemeUtils.GetBuyPriceTextColor : ThemeUtils.GetSellPriceTextColor;

				// The image and selector names are fixed and do not depend on the side.
				BSCopyBtnImageFile = "following_n";
				BSCopyBtnDrawableSelector = "following_n_selector";
			}
		}


		private string _bsCopyBtnText;
		public string BSCopyBtnText {
			get {
				return _bsCopyBtnText;
			}
			set {
				SetProperty (ref _bsCopyBtnText, value);

			}
		}

		private Color _bsCopyBtnTextColor;
		public Color BSCopyBtnTextColor {
			get {
				return _bsCopyBtnTextColor;
			}
			set {
				SetProperty (ref _bsCopyBtnTextColor, value);

			}
		}

		private string _bsCopyBtnImageFile;
		public string BSCopyBtnImageFile {
			get {
				return _bsCopyBtnImageFile;
			}
			set {
				SetProperty (ref _bsCopyBtnImageFile, value);
			}
		}

		private string _bsCopyBtnDrawableSelector;
		public string BSCopyBtnDrawableSelector {
			get {
				return _bsCopyBtnDrawableSelector;
			}
			set {
				SetProperty (ref _bsCopyBtnDrawableSelector, value);
			}
		}

		private string _stockPriceValue;
		/// <summary>
		/// Price and change values are kept as strings; no formatting or arithmetic happens here.
		/// </summary>
		public string StockPriceValue {
			get {
				return _stockPriceValue;
			}
			set {
				SetProperty (ref _stockPriceValue, value);
			}
		}

		private Color _riseFallColor;
		/// <summary>
		/// Not derived from ChangeValue or ChangePctValue; the caller supplies it alongside them.
		/// </summary>
		public Color RiseFallColor {
			get {
				return _riseFallColor;
			}
			set {
				SetProperty (ref _riseFallColor, value);
			}
		}

		private string _changeValue;
		public string ChangeValue {
			get {
				return _changeValue;
			}
			set {
				SetProperty (ref _changeValue, value);
			}
		}

		private string _changePctValue;
		public string ChangePctValue {
			get {
				return _changePctValue;
			}
			set {
				SetProperty (ref _changePctValue, value);
			}
		}

		/*----------------------------------------------------------*/


	}


}
