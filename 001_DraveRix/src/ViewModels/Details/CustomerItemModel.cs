/*
 * Holds one customer's id, avatar and name for binding, each written through the inherited
 * SetProperty. Nothing is derived, and CustomerId is separate from the generated base Id.
 */
namespace DraveRix.ViewModels.Details
{
	public class CustomerItemModel: BaseDataObject
	{
		private string _customerId;

		public string CustomerId
		{
			get
			{
				return _customerId;

			}
			set
			{
				SetProperty(ref _customerId, value);
			}

		}



		private string _customerAvatar;

		public string CustomerAvatar
		{
			get
			{
				return _customerAvatar;

			}
			set
			{
				SetProperty(ref _customerAvatar, value);
			}

		}


		private string _customerName;

		public string CustomerName
		{
			get
			{
				return _customerName;

			}
			set
			{
				SetProperty(ref _customerName, value);
			}

		}

	}
}
