/*
 * Android renderer for XFViewCell that builds each cell view through the base renderer and then
 * applies an optional skin background image. The image key comes from the cell's
 * Background_ImageFile and is resolved by SkinEngineManager.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;

using Android.Content;
using Android.Widget;
using Android.App;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using DraveRix.Enums;
using Android.Views;

[assembly: ExportRenderer(typeof(XFViewCell), typeof(XFViewCellRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFViewCellRenderer : ViewCellRenderer
    {
        private Android.Views.View nativeControl;
        private XFViewCell sourceView;
        protected override Android.Views.View GetCellCore(Xamarin.Forms.Cell item, Android.Views.View convertView, Android.Views.ViewGroup parent, Context context)
        {
            // Called for each cell the list shows, possibly with a recycled convertView. Both
            // fields are overwritten on every call and describe only the latest cell.
            nativeControl = base.GetCellCore(item, convertView, parent, context);
            sourceView = (XFViewCell)item;
            if (nativeControl != null && !string.IsNullOrEmpty(sourceView.Background_ImageFile))
            {
                Drawable image = SkinEngineManager.GetInstance().GetDrawable(sourceView.Background_ImageFile);
                // A key that resolves to no drawable leaves the background from the base renderer
                // as it is.
                if (image != null)
                {
                    nativeControl.SetBackground(image);
                }

            }

            return nativeControl;
        }
    }
}
