/*
 * Runtime UI state shared through the single App.RuntimeModel instance. Each setter hands its
 * backing field by reference, with the property name, to BaseViewModel.SetProperty instead of
 * assigning it directly.
 */
namespace DraveRix.ViewModels
{
    public class RuntimeViewModel : BaseViewModel
    {
        int _UnReadCount;
        string _UserAvatar;

        public int UnReadCount
        {
            get
            {
                return _UnReadCount;
            }
            set
            {
                SetProperty(ref _UnReadCount, value, nameof(UnReadCount));
            }
        }

        public string UserAvatar
        {
            get { return _UserAvatar; }
            set
            {
                SetProperty(ref _UserAvatar, value, nameof(UserAvatar));
            }
        }
    }
}
