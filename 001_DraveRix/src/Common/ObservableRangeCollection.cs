using System.Collections.Specialized;

namespace DraveRix.Common
{
    /// <summary>
    /// MvvmHelpers' range collection, plus a way to tell bound lists that one item changed in place.
    /// </summary>
    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
        public void ReportItemChange(T pItem)
        {
            int lvIndex = IndexOf(pItem);
            if (lvIndex < 0)
            {
                return;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, pItem, pItem, lvIndex));
        }
    }
}
