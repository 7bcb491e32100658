/*
 * Holds one bulletin entry for binding: an id, a title, a body, a read flag and a timestamp. Each
 * is written through the inherited SetProperty, and nothing is derived.
 */
namespace DraveRix.ViewModels.Details
{
	public class BulletinItemModel: BaseDataObject
	{
		private string _bulletinID;

		public string BulletinID
		{
			get
			{
				return _bulletinID;

			}
			set
			{
				SetProperty(ref _bulletinID, value);
			}

		}


		private string _title;

		public string Title
		{
			get
			{
				return _title;

			}
			set
			{
				SetProperty(ref _title, value);
			}

		}


		private string _body;

		public string Body
		{
			get
			{
				return _body;

			}
			set
			{
				SetProperty(ref _body, value);
			}

		}


		private bool _isRead;

		public bool IsRead
		{
			get
			{
				return _isRead;

			}
			set
			{
				SetProperty(ref _isRead, value);
			}

		}

		private string _timestamp;

		/// <summary>
		/// Kept as text, so any date parsing or formatting happens outside this class.
		/// </summary>
		public string Timestamp
		{
			get
			{
				return _timestamp;

			}
			set
			{
				SetProperty(ref _timestamp, value);
			}

		}


	}
}
