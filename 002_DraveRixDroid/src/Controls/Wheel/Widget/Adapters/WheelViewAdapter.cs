using Android.Database;
using Android.Runtime;
using Android.Views;

namespace DraveRix.Droid.Controls.Wheel.Widget.Adapters
{

    /// <summary>
    /// Supplies item views to a wheel. Registered observers are told when the adapter's data
    /// changes or becomes invalid.
    /// </summary>
    public interface WheelViewAdapter
    {
        //Gets items count
        int GetItemsCount();

        //Get a View that displays the data at the specified position in the data set.
        View GetItem(int index, View convertView, ViewGroup parent);

        //Get a View that displays an empty wheel item placed before the first or after the last wheel item.
        View GetEmptyItem(View convertView, ViewGroup parent);

        //Register an observer that is called when changes happen to the data used by this adapter.
        void RegisterDataSetObserver(DataSetObserver observer);

        //Unregister an observer that has previously been registered with this adapter via RegisterDataSetObserver.
        void UnregisterDataSetObserver(DataSetObserver observer);
    }
}
