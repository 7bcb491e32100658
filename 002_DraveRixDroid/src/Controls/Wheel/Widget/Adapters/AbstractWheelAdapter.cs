/*
 * Base wheel adapter whose defaults report zero items and null views for subclasses to override,
 * while it owns the data-set observer list. Subclasses call the protected notify methods after
 * changing data, and observers are reached in registration order.
 */
using System.Collections.Generic;
using Android.Database;
using Android.Views;

namespace DraveRix.Droid.Controls.Wheel.Widget.Adapters
{

    public class AbstractWheelAdapter : WheelViewAdapter
    {
        private LinkedList<DataSetObserver> datasetObservers;

        public virtual View GetEmptyItem(View convertView, ViewGroup parent)
        {
            return null;
        }

        public virtual View GetItem(int index, View convertView, ViewGroup parent)
        {
            return null;
        }

        public virtual int GetItemsCount()
        {
            return 0;
        }

        /// <summary>
        /// The list is created on first registration; the same observer can be added twice and is
        /// then called twice per notice.
        /// </summary>
        public void RegisterDataSetObserver(DataSetObserver observer)
        {
            if (datasetObservers == null)
            {
                datasetObservers = new LinkedList<DataSetObserver>();
            }
            datasetObservers.AddLast(observer);
        }

        /// <summary>
        /// Removes only the first matching entry; before any registration this does nothing.
        /// </summary>
        public void UnregisterDataSetObserver(DataSetObserver observer)
        {
            if (datasetObservers != null)
            {
                datasetObservers.Remove(observer);
            }
        }

        /// <summary>
        /// Observers must not register or unregister inside the callback: the foreach enumerator
        /// throws if the list changes.
        /// </summary>
        protected void NotifyDataChangedEvent()
        {
            if (datasetObservers != null)
            {
                foreach (DataSetObserver observer in datasetObservers)
                {
                    observer.OnChanged();
                }
            }
        }

        protected void NotifyDataInvalidatedEvent()
        {
            if (datasetObservers != null)
            {
                foreach (DataSetObserver observer in datasetObservers)
                {
                    observer.OnInvalidated();
                }
            }
        }
    }
}
