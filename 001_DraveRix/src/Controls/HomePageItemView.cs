/*
 * Builds a home-page tile: a horizontal header row holding an ImageButton icon and a small label,
 * placed above a content StackLayout that callers fill through GetContentStackLayout. The
 * requested tile height is split so that the content gets whatever the header leaves.
 * HeaderVisible hides the header and shrinks the tile by the header height. A tap on the icon
 * works only after SetFunctionCode has given a code: the code is looked up as a page model,
 * attached to the icon as its BindingContext, and passed on through OnTapEvent when that page is
 * enabled.
 */
using System;
using DraveRix.Models;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    class HomePageItemView : StackLayout
    {
        /// <summary>
        /// Set by SetFunctionCode; icon taps are ignored while this is null or empty.
        /// </summary>
        private string functionCode;
	    public int HeaderHeight { get; set; }
	    public event EventHandler OnTapEvent;
        private StackLayout headerStackLayout;
		private ImageButton headerImage;
        private Label headerText;
        private StackLayout contentStackLayout;
        private bool mvHeaderVisible = false;
        /// <summary>
        /// Full tile height from the constructor, kept so that HeaderVisible always shrinks or
        /// restores the height from the same base.
        /// </summary>
        private double mvItemHeight;

        public HomePageItemView(double pHeightRequest)
        {
            this.mvItemHeight = pHeightRequest;
	        // Read while the constructor builds the header and content heights; a later change
	        // only alters the HeaderVisible height calculation.
	        HeaderHeight = 30;
            this.Orientation = StackOrientation.Vertical;
            Spacing = 0;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            HeightRequest = pHeightRequest;

            headerStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 2, 2, 2),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Spacing = 5, //就是 label 和 image 會有點空間 
                HeightRequest = HeaderHeight
            };

			headerImage = new ImageButton()
			{
				Aspect = Aspect.Fill,
				HeightRequest = 26,       //圖片要縮 有 border 空間 
				WidthRequest = 26,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,  

			};
			// The icon's own tap event is routed to ImageOnTapEvent, which decides whether this
			// tile's OnTapEvent fires.
			headerImage.OnTapEvent += ImageOnTapEvent;

            headerText = new Label()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = ThemeUtils.FontSizeFixMicro()
            };

            headerStackLayout.Children.Add(headerImage);
            headerStackLayout.Children.Add(headerText);
            this.Children.Add(headerStackLayout);

            // The content gets the remainder: a tile of 100 with the 30 header asks for 70.
            double bodyHeightRequest = this.HeightRequest - HeaderHeight;
            contentStackLayout = new StackLayout()
            {
                Padding = new Thickness(0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HeightRequest = bodyHeightRequest
            };
            this.Children.Add(contentStackLayout);
        }

        public bool HeaderVisible
        {
            get { return mvHeaderVisible; }
            set
            {
                mvHeaderVisible = value;
                headerStackLayout.IsVisible = mvHeaderVisible;

                // With the header hidden the tile drops to item height minus header height, e.g.
                // 100 - 30 = 70; showing it again returns the tile to 100.
                if (!mvHeaderVisible)
                {
                    this.HeightRequest = mvItemHeight - HeaderHeight;
                }
                else
                {
                    this.HeightRequest = mvItemHeight;
                }
            }
        }

        private void ImageOnTapEvent(object sender, EventArgs e)
        {
	        if (!string.IsNullOrEmpty(functionCode))
	        {
		        ImageButton sendImage = sender as ImageButton;
		        // App.svInstance.GetPageInfo resolves the code; an unknown code gives a null
		        // model, and the tap ends with nothing raised.
		        PageModel pageModel = App.svInstance.GetPageInfo(functionCode);
		        if (pageModel == null)
		        {
			        return;
		        }

		        // Every tap puts a new ArgumentInfo on the model, and this happens before the
		        // Enable check, so a disabled page's model is reset too.
		        pageModel.ArgumentInfos = new ArgumentInfo();
				// Subscribers receive the icon as sender and can read the page model from its
				// BindingContext.
				sendImage.BindingContext = pageModel;

		        if (OnTapEvent != null)
		        {
			        // Taps on disabled pages are dropped here.
			        if (pageModel.Enable)
			        {
				        OnTapEvent(sendImage, e);
			        }			        
		        }
	        }
            
        }

        public void SetHeaderImageFile(string pImageFileName)
        {
            this.headerImage.ImageFile = pImageFileName;
        }

        public void SetHeaderDrawableSelector(string pDrawableSelectorName)
        {
            this.headerImage.DrawableSelector = pDrawableSelectorName;
        }

        public void SetHeaderText(string pHeaderText)
        {
            this.headerText.Text = pHeaderText;
        }

        public void SetHeaderTextColor(Color pColor)
        {
            this.headerText.TextColor = pColor;
        }

        /// <summary>
        /// Callers add the tile's body views to this layout, whose height the constructor already
        /// set.
        /// </summary>
        public StackLayout GetContentStackLayout()
        {
            return contentStackLayout;
        }

        public void SetFunctionCode(string pFunctionCode)
        {
            functionCode = pFunctionCode;
        }
    }
}
