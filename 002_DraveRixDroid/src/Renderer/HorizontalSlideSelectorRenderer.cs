/*
 * Connects a slide-selector element to a native horizontal wheel control. InitControl converts the
 * element's ItemSource into fling items and picks an adapter from the type of the first item.
 * Selection flows both ways: a wheel value change raises the element's slide event and sets
 * CurrentItem, and CurrentIndex or CurrentItem changes on the element move the wheel. Text colour
 * and font size are cached in fields before each rebuild, because the item builders read the
 * fields rather than the element.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Droid.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Context = Android.Content.Context;

[assembly: ExportRenderer(typeof(HorizontalSlideSelector), typeof(HorizontalSlideSelectorRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class HorizontalSlideSelectorRenderer : ViewRenderer<HorizontalSlideSelector, WheelHorizontalControl>
    {
        double mvTextFontSize;
        Color mvTextColor;
        private WheelHorizontalControl mvWheelHorizontalControl;
        public HorizontalSlideSelectorRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Returns the same value as Element in every case, including null when no element is
        /// attached.
        /// </summary>
        public HorizontalSlideSelector SlideSelector
        {
            get
            {
                if (this.Element != null)
                {
                    return this.Element;
                }
                return null;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HorizontalSlideSelector> e)
        {
            base.OnElementChanged(e);
            if (this.Control == null)
            {
                mvWheelHorizontalControl = new WheelHorizontalControl(Context);
                mvWheelHorizontalControl.OnValueChangedEvent += OnValueChangedEvent;
                mvWheelHorizontalControl.ClickToMoveable = true;
                SetNativeControl(mvWheelHorizontalControl);
            }

            // Removing the handler before adding it again means the wheel keeps exactly one
            // subscription when the renderer is reused for a new element.
            if (e.OldElement != null && this.Element != null && this.mvWheelHorizontalControl != null)
            {
                mvWheelHorizontalControl.OnValueChangedEvent -= OnValueChangedEvent;
                mvWheelHorizontalControl.OnValueChangedEvent += OnValueChangedEvent;
            }

            if (e.NewElement != null)
            {
                // Colour and size must be cached before InitControl, which reads these fields.
                mvTextColor = e.NewElement.TextColor;
                mvTextFontSize = e.NewElement.TextFontSize;
                InitControl(e.NewElement.ItemSource);
                // The selection is set only after the adapter exists, so the wheel can find the
                // item among its entries.
                mvWheelHorizontalControl.SetCurrentItem(e.NewElement.CurrentItem);
            }
        }

        private void OnValueChangedEvent(object sender, int index)
        {
            // The wheel's index is used directly as a position in ItemSource.
            var selectItem = this.Element.ItemSource[index];
            this.SlideSelector.OnSlideValueChanged(new AbsEventArgs<HorizontalSlideItem>(selectItem));
            // Setting null first and then the item forces a property change even when the same
            // item is chosen again. Each assignment also comes back through
            // OnElementPropertyChanged as a "CurrentItem" change and calls SetCurrentItem on the
            // wheel.
            this.SlideSelector.CurrentItem = null;
            this.SlideSelector.CurrentItem = selectItem;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "ItemSource")
            {
                // Colour and size are reread only when ItemSource changes, so changing them alone
                // does not rebuild the items.
                this.mvTextColor = ((HorizontalSlideSelector)this.Element).TextColor;
                this.mvTextFontSize = ((HorizontalSlideSelector)this.Element).TextFontSize;
                InitControl(this.Element.ItemSource);
            }
            else if (e.PropertyName == "CurrentIndex")
            {
                if (mvWheelHorizontalControl != null)
                {
                    mvWheelHorizontalControl.SetCurrentItem(this.Element.CurrentIndex);
                }
            }
            else if (e.PropertyName == "CurrentItem")
            {
                if (mvWheelHorizontalControl != null)
                {
                    mvWheelHorizontalControl.SetCurrentItem(this.Element.CurrentItem);
                }
            }
        }

        void InitControl(List<HorizontalSlideItem> pItemSource)
        {
            // A null or empty source leaves the current adapter in place.
            if (pItemSource != null && pItemSource.Count > 0)
            {
                List<FingItem> tmpItems = new List<FingItem>();
                GalleryFlingAdapter flingAdpter = null;
                // The first item decides the branch. In the typed branches, items of another type
                // fail the as-cast and are skipped, so a source of [BuySell, Text, BuySell] yields
                // two fling items.
                HorizontalSlideItem tmpHorSlideItem = pItemSource[0];
                if (tmpHorSlideItem is BuySellHorizontalSlideItem)
                {
                    FingSideItem fSideItem = null;
                    foreach (HorizontalSlideItem horItem in pItemSource)
                    {
                        BuySellHorizontalSlideItem buySellItem;
                        if ((buySellItem = horItem as BuySellHorizontalSlideItem) != null)
                        {
                            fSideItem = new FingSideItem();
                            fSideItem.DisplayText = buySellItem.DisplayText;
                            fSideItem.DisplayValue = buySellItem.DisplayValue;
                            fSideItem.IsBuyGreen = buySellItem.IsBuyGreen;
                            // Forms colours are converted to Android colours here, since the fling
                            // items hold native colours.
                            fSideItem.BuySellGreen = buySellItem.BuySellGreen.ToAndroid();
                            fSideItem.BuySellRed = buySellItem.BuySellRed.ToAndroid();
                            tmpItems.Add(fSideItem);
                        }
                    }
                    flingAdpter = new GalleryFlingSideAdapter(Context, tmpItems);
                }
                else if (tmpHorSlideItem is RiseFallHorizontalSlideItem)
                {
                    FingRiseFallItem fRiseItem = null;
                    foreach (HorizontalSlideItem horItem in pItemSource)
                    {
                        RiseFallHorizontalSlideItem riseItem;
                        if ((riseItem = horItem as RiseFallHorizontalSlideItem) != null)
                        {
                            fRiseItem = new FingRiseFallItem();
                            fRiseItem.DisplayText = riseItem.DisplayText;
                            fRiseItem.DisplayValue = riseItem.DisplayValue;
                            fRiseItem.IsRiseGreen = riseItem.IsRiseGreen;
                            fRiseItem.RiseFallGreen = riseItem.RiseFallGreen.ToAndroid();
                            fRiseItem.RiseFallRed = riseItem.RiseFallRed.ToAndroid();
                            tmpItems.Add(fRiseItem);
                        }
                    }
                    flingAdpter = new GalleryFlingRiseFallAdapter(Context, tmpItems);
                }
                else if (tmpHorSlideItem is MarketHorizontalSlideItem)
                {
                    FingMarketItem fMarketItem = null;
                    foreach (HorizontalSlideItem marketItem in pItemSource)
                    {
                        MarketHorizontalSlideItem slideItem;
                        if ((slideItem = marketItem as MarketHorizontalSlideItem) != null)
                        {
                            fMarketItem = new FingMarketItem();
                            // The icon and label come from lookups on MarketIDEnum, not from the
                            // item's own DisplayText.
                            fMarketItem.MarketIconName = Enums.Model.MarketID.MarketIcon(slideItem.MarketIDEnum);
                            fMarketItem.DisplayText = Enums.Model.MarketID.MarketLabelID(slideItem.MarketIDEnum);
                            fMarketItem.DisplayValue = slideItem.DisplayValue;
                            fMarketItem.TextColor = mvTextColor.ToAndroid();
                            tmpItems.Add(fMarketItem);
                        }
                    }
                    flingAdpter = new GalleryFlingMarketAdapter(Context, tmpItems);
                }
                else
                {
                    // This fallback branch accepts any item type and is the only one that uses the
                    // cached font size.
                    FingTextItem fTextItem = null;
                    foreach (HorizontalSlideItem otherItem in pItemSource)
                    {
                        fTextItem = new FingTextItem();
                        fTextItem.DisplayText = otherItem.DisplayText;
                        fTextItem.DisplayValue = otherItem.DisplayValue;
                        fTextItem.TextColor = mvTextColor.ToAndroid();
                        fTextItem.TextFontSize = mvTextFontSize;
                        tmpItems.Add(fTextItem);
                    }
                    flingAdpter = new GalleryFlingTextAdapter(Context, tmpItems);
                }
                // Assigning the adapter replaces every entry the wheel showed before.
                this.mvWheelHorizontalControl.Adapter = flingAdpter;
            }
        }
    }
}
