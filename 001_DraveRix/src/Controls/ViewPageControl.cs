using System;
using System.Collections;
using System.Collections.Generic;
using DraveRix.Enums;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// Flipping pager: one page per ItemsSource item, built from ItemTemplate by the platform
    /// renderer, with Position the page shown. The renderer fills the action slots so that the
    /// shared code can move the pager. Without an ItemTemplate, banner items are shown as
    /// BannerItemView. A tap on a page passes its item to ItemTappedAction.
    /// </summary>
    public class ViewPageControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IList), typeof(ViewPageControl), null, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var lvControl = (ViewPageControl)bindable;
                    // A new list starts again at its first page.
                    lvControl.Position = 0;
                    lvControl.ItemsSourceChanged?.Invoke();
                },
                defaultValueCreator: (bindable) => new List<object>());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(ViewPageControl), null,
                defaultValueCreator: (bindable) => ((ViewPageControl)bindable).CreateDefaultTemplate());

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create("Position", typeof(int), typeof(ViewPageControl), 0, BindingMode.TwoWay);

        public static readonly BindableProperty InterPageSpacingProperty =
            BindableProperty.Create("InterPageSpacing", typeof(int), typeof(ViewPageControl), 0);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create("Orientation", typeof(PageOrientation), typeof(ViewPageControl), PageOrientation.Horizontal);

        public static readonly BindableProperty PageIndicatorsProperty =
            BindableProperty.Create("PageIndicators", typeof(bool), typeof(ViewPageControl), false);

        /// <summary>
        /// Raised by the renderer after a fling or SetCurrentPage has changed Position.
        /// </summary>
        public EventHandler PositionSelected;

        public Action<object> ItemTappedAction;

        #region Renderer slots

        public Action ItemsSourceChanged;
        public Action<int> RemoveAction;
        public Action<object, int> InsertAction;
        public Action<int> SetCurrentAction;

        #endregion

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public int InterPageSpacing
        {
            get { return (int)GetValue(InterPageSpacingProperty); }
            set { SetValue(InterPageSpacingProperty, value); }
        }

        public PageOrientation Orientation
        {
            get { return (PageOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool PageIndicators
        {
            get { return (bool)GetValue(PageIndicatorsProperty); }
            set { SetValue(PageIndicatorsProperty, value); }
        }

        /// <summary>
        /// Shows page pPosition. The renderer flips to it and raises PositionSelected; with no
        /// renderer attached only Position changes.
        /// </summary>
        public void SetCurrentPage(int pPosition)
        {
            if (SetCurrentAction != null)
            {
                SetCurrentAction(pPosition);
            }
            else
            {
                Position = pPosition;
                PositionSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The page is a ContentView that builds its BannerItemView once the renderer has set the
        /// item as its BindingContext, sized to this control.
        /// </summary>
        private DataTemplate CreateDefaultTemplate()
        {
            return new DataTemplate(() =>
            {
                var lvPage = new ContentView();
                lvPage.BindingContextChanged += (sender, e) =>
                {
                    var lvModel = lvPage.BindingContext as BannerItemModel;
                    lvPage.Content = lvModel == null ? null : new BannerItemView(lvModel, Width, Height > 0 ? Height : HeightRequest);
                };
                var lvTap = new TapGestureRecognizer();
                lvTap.Tapped += (sender, e) => { ItemTappedAction?.Invoke(lvPage.BindingContext); };
                lvPage.GestureRecognizers.Add(lvTap);
                return lvPage;
            });
        }
    }
}
