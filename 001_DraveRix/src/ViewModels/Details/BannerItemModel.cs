/*
 * Holds one banner entry for binding: an id, a title, body text and two URL strings. Each is kept
 * in a backing field and written through the inherited SetProperty, and no value is derived from
 * another.
 */
namespace DraveRix.ViewModels.Details
{
	/// <summary>
	/// Adds no logic beyond the base class, whose constructor still gives each instance a fresh Id
	/// that is separate from BannerId.
	/// </summary>
	public class BannerItemModel: BaseDataObject
	{
		private string _bannerId;

		public string BannerId
		{
			get
			{
				return _bannerId;

			}
			set
			{
				SetProperty(ref _bannerId, value);
			}

		}


		private string _bannerTitle;

		public string BannerTitle
		{
			get
			{
				return _bannerTitle;

			}
			set
			{
				SetProperty(ref _bannerTitle, value);
			}

		}


		private string _bannerText;

		public string BannerText
		{
			get
			{
				return _bannerText;

			}
			set
			{
				SetProperty(ref _bannerText, value);
			}

		}

		private string _sourceUrl;

		public string SourceUrl
		{
			get
			{
				return _sourceUrl;

			}
			set
			{
				SetProperty(ref _sourceUrl, value);
			}

		}

		private string _clickUrl;

		public string ClickUrl
		{
			get
			{
				return _clickUrl;

			}
			set
			{
				SetProperty(ref _clickUrl, value);
			}

		}


	}
}
