/*
 * A list view that asks for more data when its final row appears and builds each row's content
 * through a pluggable template selector. Both constructors attach the same three behaviours. The
 * first is the appearing handler that may run LoadMoreCommand. The second is a default ViewCell
 * template whose view is swapped in on every binding-context change. The third is a selection
 * handler that clears the selection at once. TemplatedItems and GetTemplatedItem let callers find
 * the realised cell for a given data item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;

namespace DraveRix.Controls
{
    public class InfiniteListView : XFListView
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(InfiniteListView), null, BindingMode.OneWay, null, null, null, null, null);

        public ICommand LoadMoreCommand
        {
            get
            {
                return (ICommand)GetValue(LoadMoreCommandProperty);
            }
            set
            {
                SetValue(LoadMoreCommandProperty, value);
            }
        }

        public InfiniteListView()
        {
            ItemAppearing += InfiniteListView_ItemAppearing;
            this.ItemTemplate = new DataTemplate(DefaultCell);
            // Setting SelectedItem back to null keeps rows from staying highlighted. It raises
            // ItemSelected once more with a null item.
            this.ItemSelected += (s, e) =>
            {
                this.SelectedItem = null;
            };
        }

        /// <summary>
        /// Every row starts as an empty ViewCell, and OnBindingContextChanged supplies its content
        /// later.
        /// </summary>
        Cell DefaultCell()
        {
            var cell = new ViewCell();
            cell.BindingContextChanged += OnBindingContextChanged;
            return cell;
        }

        public InfiniteListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            ItemAppearing += InfiniteListView_ItemAppearing;
            this.ItemTemplate = new DataTemplate(DefaultCell);
            this.ItemSelected += (s, e) =>
            {
                this.SelectedItem = null;
            };
        }

        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Only IList sources are checked. Any other ItemsSource never triggers loading.
            var items = ItemsSource as IList;
            if (items == null || items.Count < 1)
            {
                return;
            }

            // is last item
            if (e.Item != items[items.Count - 1])
            {
                return;
            }

            // The item test compares references, so loading starts only when the very object
            // stored last in the list appears. CanExecute lets the command refuse repeat requests
            // while a load is running.
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }

        /// <summary>
        /// Changes are passed on to ScrollToPosition. As with any bindable property, setting the
        /// same value again raises no change.
        /// </summary>
        public static readonly BindableProperty ScrollPositionProperty =
              BindableProperty.Create("ScrollPosition",
                                      typeof(int),
                                      typeof(InfiniteListView),
                                      default(int),
                                      BindingMode.TwoWay,
                                      propertyChanged: (bindable, oldValue, newValue) =>
                                      {
                                          var pos = (int)newValue;
                                          ((InfiniteListView)bindable).ScrollToPosition(pos);
                                      }
              );

        public int ScrollPosition
        {
            get
            {
                return (int)GetValue(ScrollPositionProperty);
            }
            set
            {
                SetValue(ScrollPositionProperty, value);
            }
        }

        public void ScrollToPosition(int position)
        {

        }

        public static readonly BindableProperty TemplateSelectorProperty =
                BindableProperty.Create("TemplateSelector",
                typeof(IDataTemplateSelector),
                typeof(InfiniteListView),
                null,
                BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => {
                });

        public IDataTemplateSelector TemplateSelector
        {
            get
            {
                return (IDataTemplateSelector)GetValue(TemplateSelectorProperty);
            }
            set
            {
                SetValue(TemplateSelectorProperty, value);
            }
        }

        /// <summary>
        /// This runs on every binding-context change, including when a recycled cell gets a new
        /// item, so the view is rebuilt for each item. The selector's template must create a
        /// ViewCell, and only its View is moved into this cell. With no selector, or when the
        /// selector returns a null template, the cell keeps the view it already had.
        /// </summary>
        void OnBindingContextChanged(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;

            if (TemplateSelector != null)
            {
                var template = TemplateSelector.SelectTemplate(cell, cell.BindingContext);
                if (template != null)
                    cell.View = ((ViewCell)template.CreateContent()).View;
            }

        }

        /// <summary>
        /// Hides the base member and goes through the explicit interface implementation, so callers
        /// get the realised cells directly.
        /// </summary>
        new public ITemplatedItemsList<Cell> TemplatedItems
        {
            get
            {
                return ((ITemplatedItemsView<Cell>)this).TemplatedItems;
            }
        }

        /// <summary>
        /// Matches by reference on BindingContext. First throws InvalidOperationException when no
        /// realised cell holds the item.
        /// </summary>
        public Cell GetTemplatedItem(object itemData)
        {
            return TemplatedItems.First((p) => p.BindingContext == itemData);
        }
    }

}
