/*
 * Shows a centred camera view that decodes only QR codes and passes the decoded text to
 * ScanQRCodeViewModel. CreateComponents builds the scanner and binds its scanning and analysing
 * switches to the view model's ScannerIsScanning and ScannerIsAnalyzing. The page therefore turns
 * the camera on and off by setting those properties rather than by touching the view. OnAppearing
 * switches both on (on iOS only once camera access is reported) and OnDisappearing switches both
 * off. A scan result stops analysis before handing the text to BindingAccountCommand.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Utils;
using DraveRix.Interface;
using DraveRix.ViewModels.Services;

namespace DraveRix.Pages.Services
{
    public class ScanQRCodePage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents and dereferenced by OnAppearing, OnDisappearing and the scan
        /// handler, so CreateComponents has to run before any of them.
        /// </summary>
        private ScanQRCodeViewModel mvViewModel;

        public ScanQRCodePage()
        {

        }

        public ScanQRCodePage(ArgumentInfo argumentInfo): base(argumentInfo)
        {
            HeaderVisible = true;
        }



        public override void CreateComponents()
        {
            mvViewModel = new ScanQRCodeViewModel();
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;
            // Ties the page's busy indicator to the view model's IsBusy, resolved through the
            // BindingContext set on the line above.
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            // The square side is 70% of the content width minus 10, so a 400-wide content area
            // gives a 270 by 270 view.
            var scanner = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = (PageContentWidth*0.7) - 10,
                HeightRequest = (PageContentWidth*0.7) - 10,
                BackgroundColor = Color.Transparent
            };
            scanner.SetBinding(ZXing.Net.Mobile.Forms.ZXingScannerView.IsAnalyzingProperty, new Binding("ScannerIsAnalyzing"));
            scanner.SetBinding(ZXing.Net.Mobile.Forms.ZXingScannerView.IsScanningProperty, new Binding("ScannerIsScanning"));

            // Limiting the formats to QR_CODE keeps other barcode types from raising OnScanResult.
            scanner.Options = new ZXing.Mobile.MobileBarcodeScanningOptions
            {
                PossibleFormats = new List<ZXing.BarcodeFormat>()
                 {
                     ZXing.BarcodeFormat.QR_CODE
                 }
            };

            // Subscribe to the event that is raised when a scan result is retrieved
            scanner.OnScanResult += (result) =>
              // Since the scannner runs on a BackgroundThread we need to change the UI in a MainThread
              Device.BeginInvokeOnMainThread(() =>
              {
                  // Analysis is switched off first so later frames raise no further results while
                  // this one is handled; this handler leaves it off.
                  mvViewModel.ScannerIsAnalyzing = false;
                  // Null or empty decoded text is ignored and no command runs.
                  if(!string.IsNullOrEmpty(result.Text))
                  {
                      mvViewModel.QRCodeToken = result.Text;
                      // The command runs with a null parameter, so the decoded text reaches the
                      // view model only through QRCodeToken, which is set on the line before.
                      mvViewModel.BindingAccountCommand.Execute(null);
                  }
              });


            var funtion = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                Text = ThemeUtils.GetLabel("LabelScanQRCodeTip")
            };


            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Spacing = 20,
                Padding = new Thickness(5, 100, 5, 5),
                Children =
                {
                    scanner,
                    funtion
                }
            };

            AddContentView(mainLayout);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // On iOS the camera starts only if the platform service reports authorization;
            // otherwise an alert asks for permission and neither flag is set. Android starts
            // without a check, and any other platform leaves the scanner as it is.
            switch (Xamarin.Forms.Device.OS)
            {
                case Xamarin.Forms.TargetPlatform.iOS:
                    if(!DependencyService.Get<ICrossPlatformServices>().GetCameraAuthorizationStatus())
                    {
                            // DisplayAlert is not awaited, so OnAppearing returns while the alert
                            // is still on screen.
                            DisplayAlert(ThemeUtils.GetLabel("LabelPrompt"), ThemeUtils.GetLabel("LabelCamera_Permission_request"), ThemeUtils.GetLabel("LabelConfirm"));
                    }
                    else
                    {
                        mvViewModel.ScannerIsScanning = true;
                        mvViewModel.ScannerIsAnalyzing = true;
                    }

                    break;
                case Xamarin.Forms.TargetPlatform.Android:
                    mvViewModel.ScannerIsScanning = true;
                    mvViewModel.ScannerIsAnalyzing = true;
                    break;
                default:
                    break;
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Turns the bound scanner off whenever the page is hidden; OnAppearing turns it back
            // on when the page is shown again.
            mvViewModel.ScannerIsScanning = false;
            mvViewModel.ScannerIsAnalyzing = false;
        }

    }

}
