using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// Transparent layer laid over a page (added last to the same grid cell) that shows one popup
    /// view at a time at a given position. While no popup is shown it is hidden, so taps reach the
    /// page below.
    /// </summary>
    public class PopupContentView : ContentView
    {
        private RelativeLayout mvPopupLayout;

        public PopupContentView()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            mvPopupLayout = new RelativeLayout();
            Content = mvPopupLayout;
            IsVisible = false;
        }

        public bool IsPopupActive
        {
            get { return mvPopupLayout.Children.Count > 0; }
        }

        /// <summary>
        /// Replaces any popup already shown. Null width or height constraints let the popup size
        /// itself.
        /// </summary>
        public void ShowPopup(View pPopupView, Constraint pXConstraint, Constraint pYConstraint, Constraint pWidthConstraint = null, Constraint pHeightConstraint = null)
        {
            mvPopupLayout.Children.Clear();
            mvPopupLayout.Children.Add(pPopupView, pXConstraint, pYConstraint, pWidthConstraint, pHeightConstraint);
            IsVisible = true;
        }

        public void DismissPopup()
        {
            mvPopupLayout.Children.Clear();
            IsVisible = false;
        }
    }
}
