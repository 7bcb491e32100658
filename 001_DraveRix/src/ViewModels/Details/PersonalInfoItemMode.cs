/*
 * Holds one row of personal information: a title, its value, an IsPicker flag, and which kind of
 * detail the row holds.
 */
namespace DraveRix.ViewModels.Details
{
    public class PersonalInfoItemMode : BaseDataObject
    {
        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _value;
        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        private bool _isPicker;
        public bool IsPicker
        {
            get => _isPicker;
            set => SetProperty(ref _isPicker, value);
        }

        /// <summary>
        /// The five kinds of personal detail a row can hold. InfoType stores which one and defaults
        /// to NickName, the first member.
        /// </summary>
        public enum PersonalInfoType
        {
            NickName, Desc, Gender, Region, BirthDate
        }

        private PersonalInfoType _infoType;
        public PersonalInfoType InfoType
        {
            get => _infoType;
            set => SetProperty(ref _infoType, value);
        }
    }
}
