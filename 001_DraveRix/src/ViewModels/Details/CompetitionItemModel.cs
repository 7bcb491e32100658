/*
 * Models one competition poster in a list: id, poster attachments, a sort order, a title, an
 * active period, participation and registration flags, and a state. Setting PosterState fills the
 * state's label, text colour, and the image and selector names for its button. The other
 * properties only store what they are given.
 */
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.Theme;
using DraveRix.Extensions;

namespace DraveRix.ViewModels.Details
{
	public class CompetitionItemModel: BaseDataObject
	{
		private string _competitionID;
		public string CompetitionID {
			get {
				return _competitionID;
			}
			set {
				SetProperty (ref _competitionID, value);
			}
		}

		private string _posterAttaches;
		public string PosterAttaches {
			get {
				return _posterAttaches;
			}
			set {
				SetProperty (ref _posterAttaches, value);
			}
		}
			
		//这边的order 和列表内部的order属性不一样,我这边分开处理
		private ReqOrRespArgType _order;
		public ReqOrRespArgType Order {
			get {
				return _order;
			}
			set {
				SetProperty (ref _order, value);
			}
		}


		private string _competitionTitle;
		public string CompetitionTitle {
			get {
				return _competitionTitle;
			}
			set {
				SetProperty (ref _competitionTitle, value);
			}
		}

		private string _activeTimePeriod;
		public string ActiveTimePeriod {
			get {
				return _activeTimePeriod;
			}
			set {
				SetProperty (ref _activeTimePeriod, value);
			}
		}

		private bool _isParticipate;
		/// <summary>
		/// Stored as given; setting PosterState changes neither this nor IsSupportRegister.
		/// </summary>
		public bool IsParticipate {
			get {
				return _isParticipate;
			}
			set {
				SetProperty (ref _isParticipate, value);
			}
		}
			
		private CompetitionState _posterState;
		public CompetitionState PosterState {
			get {
				return _posterState;
			}
			set {
				SetProperty (ref _posterState, value);
				// Only StateOpen and StateEnded are handled. Any other state changes nothing, so
				// the text, colour, image and selector keep what the previous state set, or null
				// and the default colour on a new item.
				switch (_posterState) {
				case CompetitionState.StateOpen:
					// The label id comes from EnumExtensions.GetLabelID for the state itself, so
					// both cases share this lookup and differ only in the styling below.
					PosterStateText = ThemeUtils.GetLabel (EnumExtensions.GetLabelID (_posterState));
					PosterStateImageFile = ("following");
					PosterStateDrawableSelector = ("following_selector");
					// Open pairs the plain following assets with theme_font_color, while ended
					// switches to the following_n assets and sys_label_font_color.
					PosterStateTextColor = ThemeUtils.GetColorByRscId ("theme_font_color");
					break;
				case CompetitionState.StateEnded:
					PosterStateText = ThemeUtils.GetLabel (EnumExtensions.GetLabelID (_posterState));
					PosterStateImageFile = ("following_n");
					PosterStateDrawableSelector = ("following_n_selector");
					PosterStateTextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color");
					break;
				}

			}
		}


		private string _posterStateText;
		public string PosterStateText {
			get {
				return _posterStateText;
			}
			set{ SetProperty (ref _posterStateText, value); }
		}

		private Color _posterStateTextColor;
		public Color PosterStateTextColor {
			get {
				return _posterStateTextColor;
			}
			set {
				SetProperty (ref _posterStateTextColor, value);
			}
		}

		private string _posterStateImageFile;
		public string PosterStateImageFile {
			get {
				return _posterStateImageFile;
			}
			set {
				SetProperty (ref _posterStateImageFile, value);
			}
		}

		private string _posterStateDrawableSelector;
		public string PosterStateDrawableSelector {
			get {
				return _posterStateDrawableSelector;
			}
			set {
				SetProperty (ref _posterStateDrawableSelector, value);
			}
		}

		private bool _isSupportRegister;
		public bool IsSupportRegister {
			get {
				return _isSupportRegister;
			}
			set {
				SetProperty (ref _isSupportRegister, value);
			}
		}
	}
}
