/*
 * Builds a list row for one watchlist entry: a fixed-height horizontal strip with a bound title on
 * the left and a bound selection icon on the right. Two context menu items, rename and delete, are
 * created once in the constructor. Each takes the row's whole binding context as its command
 * parameter and, when tapped, raises the matching public event with that item wrapped in
 * AbsEventArgs. Which of them the row offers is decided later in OnBindingContextChanged from the
 * item's IsEnableEditTitle and IsEnableDelete flags.
 */
using System;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;

namespace DraveRix.Controls
{
    public class WatchlistsViewCell : ViewCell
    {
        MenuItem mvRenameAction;
        MenuItem mvDeleteAction;

        public event EventHandler DeleteMenuItemEventHandler;
        public event EventHandler RenameMenuItemEventHandler;

        /// <summary>
        /// pHeight becomes the strip's HeightRequest; the label and icon read "Title",
        /// "SelectImageSource" and "IsSelect" from whatever object is bound to the row.
        /// </summary>
        public WatchlistsViewCell(int pHeight)
        {
            Label titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            Image iconImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };
            iconImage.SetBinding(Image.SourceProperty, new Binding("SelectImageSource"));
            // The icon is shown only while IsSelect is true, so an unselected row shows just its
            // title.
            iconImage.SetBinding(Image.IsVisibleProperty, new Binding("IsSelect"));

            StackLayout vcell = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = pHeight,
                Padding = new Thickness(16, 0),
                Spacing = 0,
                Children = { titleLabel, iconImage }
            };

            mvRenameAction = new MenuItem
            {
                Text = ThemeUtils.GetLabel("LabelRenameWatchlistTitle"),
            };
            // Binding "." hands the whole bound object to CommandParameter, which the Clicked
            // handler below casts to WatchlistItemModel.
            mvRenameAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            mvRenameAction.Clicked += (sender, e) =>
            {
                var mi = ((MenuItem)sender);
                var selectData = (WatchlistItemModel)mi.CommandParameter;
                // Listeners are optional; with no handler attached, the click does nothing.
                if (RenameMenuItemEventHandler != null)
                {
                    RenameMenuItemEventHandler(this, new AbsEventArgs<WatchlistItemModel>(selectData));
                }
            };

            mvDeleteAction = new MenuItem
            {
                Text = ThemeUtils.GetLabel("LabelDelete"),
                IsDestructive = true,
            };
            mvDeleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            mvDeleteAction.Clicked += (sender, e) =>
            {
                var mi = ((MenuItem)sender);
                var selectData = (WatchlistItemModel)mi.CommandParameter;
                if (DeleteMenuItemEventHandler != null)
                {
                    DeleteMenuItemEventHandler(this, new AbsEventArgs<WatchlistItemModel>(selectData));
                }
            };

            this.View = vcell;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Menu items are added only once a context is present; a row with no binding context
            // offers no context menu.
            if (BindingContext != null)
            {
                var vm = BindingContext as WatchlistItemModel;

                if (vm.IsEnableEditTitle == true)
                {
                    this.ContextActions.Add(mvRenameAction);
                }

                if (vm.IsEnableDelete == true)
                {
                    this.ContextActions.Add(mvDeleteAction);
                }
            }
        }
    }
}
