/*
 * Holds one message's text and its time already formatted as text; the DateTime property is a
 * string, not System.DateTime.
 */
using System;

namespace DraveRix.ViewModels.Details
{
    public class MessageItemModel : BaseDataObject
    {
        private string _message;
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        private string _dateTime;
        public string DateTime
        {
            get => _dateTime;
            set => SetProperty(ref _dateTime, value);
        }
    }
}
