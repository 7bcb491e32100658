/*
 * Holds one follower's id, avatar, nickname and description, with a ToString that joins the id,
 * description and nickname.
 */
namespace DraveRix.ViewModels.Details
{
	public class FollowerItemModel:BaseDataObject
	{
		public string UserID{ get; set;}

		private string _userAvatar;

		public string UserAvatar
		{
			get
			{
				return _userAvatar;

			}
			set
			{
				SetProperty(ref _userAvatar, value);
			}

		}



		private string _nickName;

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


		private string _userDesc;

		public string UserDesc
		{
			get
			{
				return _userDesc;

			}
			set
			{
				SetProperty(ref _userDesc, value);
			}

		}


		public override string ToString()
		{
			// Null parts concatenate as empty text, so an item with no values gives "UserID =
			// UserDesc =   NickName = ".
			return "UserID = "+this.UserID +"  UserDesc = "+this.UserDesc+"  NickName = "+this.NickName;
		}
	}
}
