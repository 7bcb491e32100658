/*
 * A Picker driven by a list of PickerItem: each item's Display fills Items in the same order, and
 * CurrentValue holds the Value of the selected entry and is two-way bindable. CurrentValue and
 * SelectedIndex keep each other in step: setting CurrentValue moves the selection to the matching
 * item, and a new selection writes that item's Value back. Replacing ItemsSource rebuilds the
 * list, keeps the current value and falls back to the first entry when nothing matches. The
 * remaining bindable properties only hold values here.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DraveRix.Enums;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFPicker : Picker
	{
		public XFPicker() : base()
		{
			SelectedIndexChanged += OnSelectedIndexChanged;
		}

		public const string TexeColorPropertyName = "TextColor";
		public const string ImageFilePropertyName = "ImageFile";
		public const string CurrentValuePropertyName = "CurrentValue";
		public const string FontSizePropertyName = "FontSize";

		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(List<PickerItem>), typeof(XFPicker), default(List<PickerItem>),
			BindingMode.OneWay, propertyChanged: (bindableObject, oldValue, newValue) => { ((XFPicker)bindableObject).ItemsSourceChanged(); });

		public List<PickerItem> ItemsSource
		{
			get { return (List<PickerItem>)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		private void ItemsSourceChanged()
		{
			// CurrentValue is saved before the clear and written back afterwards, so any reset of
			// it by OnSelectedIndexChanged while the list is empty is undone. The write-back's
			// UpdateSelectedIndex returns early because Items is empty at that point.
			var currentValue = CurrentValue;
			this.Items.Clear();
			CurrentValue = currentValue;
			if (ItemsSource == null)
			{
				return;
			}
			foreach (var s in ItemsSource)
			{
				this.Items.Add(s.Display);
			}
			// Example: with items ("Red","1") and ("Blue","2") and a CurrentValue of "2", index 1
			// is selected.
			UpdateSelectedIndex();
			// UpdateSelectedIndex already picks index 0 when no value matches, but it does nothing
			// for an empty CurrentValue, so this selects the first entry in that case.
			if (this.SelectedIndex < 0 && this.Items.Count > 0)
			{
				this.SelectedIndex = 0;
			}
		}

		public static readonly BindableProperty TextColorProperty = BindableProperty.Create(TexeColorPropertyName, typeof(string), typeof(XFPicker), "",
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public string TextColor
		{
			get { return (string)GetValue(TextColorProperty); }
			set
			{
				SetValue(TextColorProperty, value);
			}
		}

		public static readonly BindableProperty ImageFileProperty = BindableProperty.Create(ImageFilePropertyName, typeof(string), typeof(XFPicker), "",
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public string ImageFile
		{
			get { return (string)GetValue(ImageFileProperty); }
			set
			{
				SetValue(ImageFileProperty, value);
			}
		}

		public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create(CurrentValuePropertyName, typeof(string), typeof(XFPicker), "",
		BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
		{
			((XFPicker)bindable).UpdateSelectedIndex();
		});
		public string CurrentValue
		{
			get { return (string)GetValue(CurrentValueProperty); }
			set
			{
				SetValue(CurrentValueProperty, value);
			}
		}

		/// <summary>
		/// Indexes ItemsSource directly, so it needs a selection in range; at SelectedIndex -1 it
		/// throws.
		/// </summary>
		public PickerItem SelectItem => ItemsSource[SelectedIndex];

		private void UpdateSelectedIndex()
		{
			// With no entries, or with an empty value, the selection is left as it is.
			if (this.Items == null || this.Items.Count == 0 || string.IsNullOrEmpty(CurrentValue))
			{
				return;
			}

			try
			{
				// SingleOrDefault throws when two items share the value, and a null Value also
				// throws. The catch logs the message and leaves the selection unchanged.
				var selectPickerItem = ItemsSource.SingleOrDefault(s => s.Value.Equals(CurrentValue));
				var indexOfPicker = 0;
				if (selectPickerItem != null)
				{
					indexOfPicker = ItemsSource.IndexOf(selectPickerItem);
				}
				// Setting the index triggers OnSelectedIndexChanged, which writes that item's
				// Value back to CurrentValue, so an unmatched value becomes the first item's
				// Value. An unchanged value raises no further change, so the round trip stops
				// there.
				SelectedIndex = indexOfPicker;
			}
			catch (System.Exception e)
			{
				Debug.WriteLine(e.Message);
			}
		}

		private void OnSelectedIndexChanged(object sender, System.EventArgs eventArgs)
		{
			// Bounds are checked against Items while ItemsSource is indexed, which relies on both
			// having the same order and count, as ItemsSourceChanged builds them. An index of -1
			// (nothing selected) sets CurrentValue to null.
			if (SelectedIndex < 0 || SelectedIndex > this.Items.Count - 1)
			{
				CurrentValue = null;
				return;
			}
			var itemsSource = ItemsSource[SelectedIndex];
			CurrentValue = itemsSource.Value;
		}

		/// <summary>
		/// The default font size comes from ThemeUtils.FontSizeFixMicro and is read once, when the
		/// static property is registered.
		/// </summary>
		public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(FontSizePropertyName, typeof(double), typeof(XFPicker), ThemeUtils.FontSizeFixMicro(),
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {});

		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}


		/// <summary>
		/// Padding, TextAlign and BorderStyle are one-way bindable and have no handlers here;
		/// BorderStyle defaults to BorderStyleRoundedRect.
		/// </summary>
		public static BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(XFPicker), default(Thickness), BindingMode.OneWay);

		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		public static readonly BindableProperty TextAlignProperty = BindableProperty.Create("TextAlign", typeof(TextAlignment), typeof(XFPicker), TextAlignment.Start, BindingMode.OneWay);

		public TextAlignment TextAlign
		{
			get { return (TextAlignment)GetValue(TextAlignProperty); }
			set { SetValue(TextAlignProperty, value); }
		}

		public static readonly BindableProperty BorderStyleProperty = BindableProperty.Create("BorderStyle",
			typeof(BorderStyle), typeof(XFPicker), BorderStyle.BorderStyleRoundedRect,
			BindingMode.OneWay);

		public BorderStyle BorderStyle
		{
			get { return (BorderStyle)GetValue(BorderStyleProperty); }
			set { SetValue(BorderStyleProperty, value); }
		}

	}
}
