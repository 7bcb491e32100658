using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// Pull-to-refresh container drawn by the platform RefreshView renderer. RefreshCommand runs
    /// only when the user pulls; setting IsRefreshing from code or a binding just shows or hides
    /// the spinner and runs nothing.
    /// </summary>
    public class PullToRefreshLayout : RefreshView
    {
        private bool mvIsSettingFromCode;

        /// <summary>
        /// Hides RefreshView.IsRefreshingProperty, whose change would run the command, and passes
        /// the value on to it. TwoWay, so a pull writes true back to the bound view model.
        /// </summary>
        public static new readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create("IsRefreshing", typeof(bool), typeof(PullToRefreshLayout), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var lvLayout = (PullToRefreshLayout)bindable;
                    lvLayout.mvIsSettingFromCode = true;
                    lvLayout.SetValue(RefreshView.IsRefreshingProperty, newValue);
                    lvLayout.mvIsSettingFromCode = false;
                });

        public new bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create("RefreshCommand", typeof(ICommand), typeof(PullToRefreshLayout), null);

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        /// <summary>
        /// False leaves the content usable but stops the pull gesture (RefreshView.IsEnabled).
        /// </summary>
        public bool IsPullToRefreshEnabled
        {
            get { return IsEnabled; }
            set { IsEnabled = value; }
        }

        public PullToRefreshLayout()
        {
            Refreshing += OnRefreshing;
        }

        /// <summary>
        /// Raised by RefreshView each time its IsRefreshing turns true. Only a pull, which the
        /// renderer reports straight to RefreshView, gets past the flag.
        /// </summary>
        private void OnRefreshing(object sender, EventArgs e)
        {
            if (mvIsSettingFromCode)
            {
                return;
            }
            IsRefreshing = true;
            var lvCommand = RefreshCommand;
            if (lvCommand != null && lvCommand.CanExecute(null))
            {
                lvCommand.Execute(null);
            }
        }
    }
}
