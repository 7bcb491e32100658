using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// Picks the row template of XFListView and InfiniteListView from the row's binding context;
    /// the pages that own those lists implement it.
    /// </summary>
    public interface IDataTemplateSelector
    {
        DataTemplate SelectTemplate(object pView, object pContextItem);
    }
}
