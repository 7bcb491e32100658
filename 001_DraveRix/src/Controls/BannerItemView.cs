/*
 * Shows one banner picture from the model's SourceUrl, fitted without cropping inside the caller's
 * width and height requests, stretched horizontally and pinned to the top.
 */
using Xamarin.Forms;
using DraveRix.ViewModels.Details;
using DraveRix.Interface;

namespace DraveRix.Controls
{
    public class BannerItemView : XFCachedImage
    {
        public BannerItemView(BannerItemModel pModel, double pWidthRequest ,double pHeightRequest)
        {
            Aspect = Aspect.AspectFit;

            Source = pModel.SourceUrl;

            HorizontalOptions = LayoutOptions.FillAndExpand;

            VerticalOptions = LayoutOptions.Start;

            WidthRequest = pWidthRequest;

            HeightRequest = pHeightRequest;
        }
    }
}
