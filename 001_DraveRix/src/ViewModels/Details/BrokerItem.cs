/*
 * Models one broker row: identity, logo and client id fields, the account-open status, and the
 * text and arrow visibility that follow from that status. Setting AccountStateEnum fills
 * AccountStateText and ArrowImgIsVisible from theme labels, while BindingState is computed from
 * ClientID on each read rather than stored.
 */
using DraveRix.Enums;
using DraveRix.Theme;

namespace DraveRix.ViewModels.Details
{
	public class BrokerItem : BaseDataObject
	{
		private string _id;
		/// <summary>
		/// Has its own backing field, separate from the Id the base class generates; the two names
		/// differ only in letter case.
		/// </summary>
		public string ID {
			get {
				return _id;
			}
			set {
				SetProperty (ref _id, value);
			}
		}

		private string _name;
		public string Name {
			get {
				return _name;
			}
			set {
				SetProperty (ref _name, value);
			}
		}

		private string _logoUrl;
		public string LogoUrl {
			get {
				return _logoUrl;
			}
			set {
				SetProperty (ref _logoUrl, value);
			}
		}

		private string _clientID;
		public string ClientID {
			get {
				return _clientID;
			}
			set {
				SetProperty (ref _clientID, value);
			}
		}

		private bool _isSupportOpening;
		public bool IsSupportOpening {
			get {
				return _isSupportOpening;
			}
			set {
				SetProperty (ref _isSupportOpening, value);
			}
		}

		private string _accountOpenState;
		public string AccountOpenState {
			get {
				return _accountOpenState;
			}
			set {
				SetProperty (ref _accountOpenState, value);
			}
		}

		private string _accountStateText;
		public string AccountStateText {
			get {
				return _accountStateText;
			}
			set {
				SetProperty (ref _accountStateText, value);
			}
		}


		private AccountOpenStateEnum _accountStateEnum;
		public AccountOpenStateEnum AccountStateEnum {
			get {
				return _accountStateEnum;
			}
			set {
				SetProperty (ref _accountStateEnum, value);
				// Only AccountOpen and ServiceCenter get a label and a visible arrow. Any other
				// value sets AccountStateText to an empty string and hides the arrow, overwriting
				// whatever was assigned to them before.
				switch (AccountStateEnum) {
				case AccountOpenStateEnum.AccountOpen:
					AccountStateText = ThemeUtils.GetLabel ("LabelOpenAccount");
					ArrowImgIsVisible = true;
					break;
				case AccountOpenStateEnum.ServiceCenter:
					AccountStateText = ThemeUtils.GetLabel ("LabelServiceCenter");
					ArrowImgIsVisible = true;
					break;
				default:
					AccountStateText = string.Empty;
					ArrowImgIsVisible = false;
					break;
				}
			}
		}

		private bool _arrowImgIsVisible;
		public bool ArrowImgIsVisible {
			get {
				return _arrowImgIsVisible;
			}
			set {
				SetProperty (ref _arrowImgIsVisible, value);
			}
		}


		public string BindingState {
			get {
				// A non-null, non-empty ClientID reads as LabelBinding; a null or empty one reads
				// as LabelInBinding.
				if (!string.IsNullOrEmpty (ClientID))
					return ThemeUtils.GetLabel ("LabelBinding");
				else
					return ThemeUtils.GetLabel ("LabelInBinding");
			}
		}

	}
}
