/*
 * A plain ListView subclass that MarqueeView uses to hold its ticker rows.
 */
using Xamarin.Forms;
namespace DraveRix.Controls
{
    public class MarqueeListView : ListView
    {
        public MarqueeListView()
        {
        }
    }
}
