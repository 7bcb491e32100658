namespace DraveRix.Common
{
    /// <summary>
    /// Base of the view and item models: SetProperty and PropertyChanged come from MvvmHelpers.
    /// </summary>
    public class ObservableObject : MvvmHelpers.ObservableObject
    {
    }
}
