/*
 * Base for the detail item models: every new instance gets a fresh GUID string as its settable Id.
 */
using System;
using DraveRix.Common;

namespace DraveRix.ViewModels.Details
{
	public class BaseDataObject : ObservableObject
	{
		public BaseDataObject()
		{
			Id = Guid.NewGuid().ToString();
		}

		public string Id { get; set; }
	}
}
