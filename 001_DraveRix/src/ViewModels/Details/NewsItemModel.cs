/*
 * Holds one news headline row with its ID, source and last update. Setting the update time also
 * produces separate date and time strings for display.
 */
using System;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Details
{
    public class NewsItemModel : BaseDataObject
    {
        private string _newsID;
        public string NewsID
        {
            get => _newsID;
            set => SetProperty(ref _newsID, value);
        }

        private string _headline;
        public string Headline
        {
            get => _headline;
            set => SetProperty(ref _headline, value);
        }

        private DateTime _lastUpdateDateTime;
        public DateTime LastUpdateDateTime
        {
            get => _lastUpdateDateTime;
            // Formats the value twice through Utility.ToDateTimeString, once with yyyy-MM-dd and
            // once with HH:mm. HH:mm is the 24-hour pattern, in which 3:05 PM reads 15:05. Until
            // this setter runs, both strings stay null.
            set
            {
                SetProperty(ref _lastUpdateDateTime, value);
                LastUpdateDate = Utility.ToDateTimeString(value, "yyyy-MM-dd");
                LastUpdateTime = Utility.ToDateTimeString(value, "HH:mm");
            }
        }

        private string _lastUpdateDate;
        public string LastUpdateDate
        {
            get => _lastUpdateDate;
            set => SetProperty(ref _lastUpdateDate, value);
        }

        private string _lastUpdateTime;
        public string LastUpdateTime
        {
            get => _lastUpdateTime;
            set => SetProperty(ref _lastUpdateTime, value);
        }

        private string _source;
        public string Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }
    }
}
