/*
 * A ListView whose rows are built per item by a bindable TemplateSelector instead of a fixed
 * template, and whose selection is cleared straight after each pick. Each row starts as an empty
 * ViewCell. When the row's BindingContext is set or changes, the selector picks a template for
 * that item and the cell takes the view out of it. ScrollEnabled and ScrollBarEnabled only store
 * values here.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFListView : ListView
	{
		public const string ScrollBarEnabledPropertyName = "ScrollBarEnabled";
		public const string ScrollEnabledPropertyName = "ScrollEnabled";

		public static readonly BindableProperty TemplateSelectorProperty = BindableProperty.Create("TemplateSelector", typeof(IDataTemplateSelector), typeof(XFListView), default(IDataTemplateSelector),
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {});

		public IDataTemplateSelector TemplateSelector
		{
			get { return (IDataTemplateSelector)GetValue(TemplateSelectorProperty); }
			set { SetValue(TemplateSelectorProperty, value); }
		}

		public static readonly BindableProperty ScrollBarEnabledProperty = BindableProperty.Create("ScrollBarEnabled", typeof(bool), typeof(XFListView), false,
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public static readonly BindableProperty ScrollEnabledProperty = BindableProperty.Create("ScrollEnabled", typeof(bool), typeof(XFListView), true,
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });


		public bool ScrollBarEnabled
		{
			get { return (bool)GetValue(ScrollBarEnabledProperty); }
			set { SetValue(ScrollBarEnabledProperty, value); }
		}

		public bool ScrollEnabled
		{
			get { return (bool)GetValue(ScrollEnabledProperty); }
			set { SetValue(ScrollEnabledProperty, value); }
		}

		public XFListView() : base()
		{
			ItemTemplate = new DataTemplate(DefaultCell);

			// Clearing SelectedItem leaves no row highlighted, so tapping the same row again
			// raises ItemSelected again. The null assignment raises one more ItemSelected with a
			// null item, and setting null a second time changes nothing.
			ItemSelected += (s, e) => 
			{
				((ListView)s).SelectedItem = null;
			};
		}

		public XFListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
		{
			ItemTemplate = new DataTemplate(DefaultCell);

			ItemSelected += (s, e) =>
			{
				((ListView)s).SelectedItem = null;
			};
		}

		Cell DefaultCell()
		{
			ViewCell cell = new ViewCell();
			cell.BindingContextChanged += OnBindingContextChanged;
			return cell;
		}

		/// <summary>
		/// With no selector, or when it returns null, the cell keeps the view it already has. The
		/// template's content must be a ViewCell, or the cast throws.
		/// </summary>
		void OnBindingContextChanged(object sender, EventArgs e)
		{
			var cell = (ViewCell)sender;
			if (TemplateSelector != null)
			{
				var content = TemplateSelector.SelectTemplate(cell, cell.BindingContext);
				if (content != null)
					cell.View = ((ViewCell)content.CreateContent()).View;
			}
		}

		public ITemplatedItemsList<Cell> TemplatedItems
		{
			get { return ((ITemplatedItemsView<Cell>)(this)).TemplatedItems; }
		}

		/// <summary>
		/// Matches the cell whose BindingContext is the same reference as itemData; First throws
		/// InvalidOperationException when no cell matches.
		/// </summary>
		public Cell GetTemplatedItem(Object itemData)
		{
			return TemplatedItems.First(p => p.BindingContext == itemData);
		}
	}
}
