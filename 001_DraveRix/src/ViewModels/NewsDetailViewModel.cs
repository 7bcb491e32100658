/*
 * Loads one news article by its ID and presents it, with the headline, source and update time as
 * bound strings and the body as generated HTML for a WebView. LoadNewsDetailCommand sends the
 * request. RequsetCallBack then stores the content parts and builds the page through
 * CreateContentWebViewSource. TextIncreaseOrReduce moves a font offset, SpreadDigit, that is added
 * to each font size. The offset is saved under "NewsDetailFontSpreadDigit" and read back when the
 * next instance is constructed. After a change, the body HTML is regenerated so its text follows
 * the new size.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.Common;

namespace DraveRix.ViewModels
{
    public class NewsDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only by the constructor. A blank value makes the load command do nothing.
        /// </summary>
        private String NewsID;

		/// <summary>
		/// UI Data
		/// </summary>
		private Boolean _newsIsLoading;
        public Boolean NewsIsLoading
        {
            get { return _newsIsLoading; }
            set { SetProperty(ref _newsIsLoading, value, "NewsIsLoading"); }
        }

        /// <summary>
        /// Upper bound for SpreadDigit, which TextIncreaseOrReduce moves in steps of 2 between 0
        /// and this value.
        /// </summary>
        private const Int32 maxSpreadDigit = 10;
        private Boolean _isIncrease;
        public Boolean IsIncrease
        {
            get { return _isIncrease; }
            set { SetProperty(ref _isIncrease, value, "IsIncrease"); }
        }

        private int _spreadDigit;
        public int SpreadDigit
        {
            get { return _spreadDigit; }
            set { SetProperty(ref _spreadDigit, value, "SpreadDigit"); }
        }


        private String _headline;
        public String Headline
        {
            get { return _headline; }
            set { SetProperty(ref _headline, value, "Headline"); }
        }

        private Double _headlineFontSize;
        public Double HeadlineFontSize
        {
            get { return _headlineFontSize; }
            set { SetProperty(ref _headlineFontSize, value, "HeadlineFontSize"); }
        }


        private String _newsSource;
        public String NewsSource
        {
            get { return _newsSource; }
            set { SetProperty(ref _newsSource, value, "NewsSource"); }
        }

        private String _lastUpdate;
        public String LastUpdate
        {
            get { return _lastUpdate; }
            set { SetProperty(ref _lastUpdate, value, "LastUpdate"); }
        }

        private Double _sourceAndTimeFontSize;
        public Double SourceAndTimeFontSize
        {
            get { return _sourceAndTimeFontSize; }
            set { SetProperty(ref _sourceAndTimeFontSize, value, "SourceAndTimeFontSize"); }
        }


        private Boolean _contentWebViewIsVisible;
        public Boolean ContentWebViewIsVisible
        {
            get { return _contentWebViewIsVisible; }
            set { SetProperty(ref _contentWebViewIsVisible, value, "ContentWebViewIsVisible"); }
        }

        private WebViewSource _contentWebViewSource;
        public WebViewSource ContentWebViewSource
        {
            get { return _contentWebViewSource; }
            set { SetProperty(ref _contentWebViewSource, value, "ContentWebViewSource"); }
        }


        /// <summary>
        /// Holds the body parts from the last response so the HTML can be rebuilt after a font
        /// change. It is null when the article has no content.
        /// </summary>
        private List<String> NewsContent;

        private Double _contentWebViewFontSize;
        private Double ContentWebViewFontSize
        {
            get { return _contentWebViewFontSize; }
            set { SetProperty(ref _contentWebViewFontSize, value, "ContentWebViewFontSize"); }
        }


        /// <summary>
        ///  Data Loading Command
        /// </summary>
        private Command loadNewsDetailCommand;
        public Command LoadNewsDetailCommand
        {
            get
            {
                return loadNewsDetailCommand ??
                    (loadNewsDetailCommand = new Command(async () => await ExecuteLoadNewsDetailCommand(),
                            () => { return !IsBusy; }));
            }
        }
        /// <summary>
        /// A blank NewsID skips both the loading indicator and the request.
        /// </summary>
        private async Task ExecuteLoadNewsDetailCommand()
        {
            LoadNewsDetailCommand.ChangeCanExecute();
            if (!String.IsNullOrWhiteSpace(NewsID))
            {
                NewsIsLoading = true;
                LoadNewsDetailAction();
            }
        }

        private void LoadNewsDetailAction()
        {
            // IsBusy also drives the command's CanExecute. A call that arrives while a request is
            // in flight returns here.
            if (IsBusy)
                return;
            
            IsBusy = true;
            NewsReqModel newsModel = new NewsReqModel();
            newsModel.Token = App.svInstance.GenerateWebServicesToken("");
            newsModel.Page = 1;
            newsModel.NewsID = NewsID;
            newsModel.Language = ThemeUtils.GetCurrentLanguage();
            newsModel.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(newsModel, this.RequsetCallBack, ParserMode.Json);
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            // The base handling runs first for every response, and only a NewsRespModel fills this
            // view.
            base.RequsetCallBack(model);
            if(model is NewsRespModel)
            {
                NewsRespModel tempResp = (model as NewsRespModel);
                Headline = tempResp.Headline;
                NewsSource = tempResp.Source;
                LastUpdate = tempResp.LastUpdate;

                if(tempResp.Content != null && tempResp.Content.Count > 0)
                {
                    ContentWebViewIsVisible = true;
                    NewsContent = tempResp.Content;
                    CreateContentWebViewSource();
                }
                else
                {
                    // With no content parts, the WebView is hidden and the stored content is
                    // cleared, so later font changes do not rebuild a page.
                    ContentWebViewIsVisible = false;
                    NewsContent = null;
                    ContentWebViewSource = null;
                }
                IsBusy = false;
                NewsIsLoading = false;
                LoadNewsDetailCommand.ChangeCanExecute();
            }
        }

        private void CreateContentWebViewSource()
        {
            // The head fixes the viewport to the device width and sets the body and span font size
            // from ContentWebViewFontSize and the background from the theme colour. The HTML must
            // therefore be regenerated whenever the size changes.
            string prefix = "<html>" +
                               "<head>" +
                               "<meta charset=\"UTF-8\" name=\"viewport\" content=\"width=device-width, initial-scale=1.0, user-scalable=no\" >" +
                               "<style type=\"text/css\">" +
                               "body{ font-size:"+ ContentWebViewFontSize + "px;background-color:" + ThemeUtils.ContentViewColorHex() + ";}" +
                               "span{ font-size:" + ContentWebViewFontSize + "px;}" +
                               "</style>" +
                               "</head>" +
                               "<body>";

            // Defines sendData, which the rewritten links call; it passes its argument to Native
            // with the name "dataCallback".
            string callbackFunction = "<script type=\"text/javascript\">function sendData(o){Native(\"dataCallback\", o);}</script>";
            string suffix = "</body></html>";

            StringBuilder content = new StringBuilder(prefix);
            foreach (String item in NewsContent)
            {
                // A part that is an entire table is appended unchanged.
                if (item.StartsWith("<table>") && item.EndsWith("</table>"))
                {
                    content.Append(item);
                }
                else if (item.StartsWith("http://") && item.EndsWith("png"))
                {
                    // An http URL ending in "png" becomes an image as wide as the app area minus
                    // 32. For example, an area width of 360 gives 328.
                    string imageString = "<br/><div><img src=\"" + item + "\" width=\"" + (App.AppAreaWidth - 32) + "\"></div><br/>";
                    content.Append(imageString);
                }
                else
                {
                    // process the html link tags
                    String tag = new Regex("(?<=href=).*?(?=target=)", RegexOptions.IgnoreCase).Replace(item, "\"javascript:void(0);\" onclick =\"javascript:sendData(this.innerHTML)\" ");

                    // The regex has already replaced everything between href= and the next target=
                    // in this part. So href="x" target=... becomes href="javascript:void(0);" with
                    // an onclick that sends the link's inner HTML to sendData. The result is then
                    // wrapped in a word-wrapping div.
                    string text = "<div style=\"word-wrap:break-word;\">" + tag + "</div>";
                    content.Append(text);
                }
            }
            // The script is added after all content parts and just before the closing tags.
            content.Append(callbackFunction);
            content.Append(suffix);

            String html = content.ToString();
            ContentWebViewSource = new HtmlWebViewSource
            {
                Html = html
            };
        }

        /// <summary>
        /// Reads the embedded resource "DraveRix.Resx.WebHybridTest.html" from this assembly and
        /// returns it as text.
        /// </summary>
        private String LoadHtml()
        {
            var _assembly = GetType().GetTypeInfo().Assembly;

            string fileName = "DraveRix.Resx.WebHybridTest.html";
            using (var reader = new System.IO.StreamReader(_assembly.GetManifestResourceStream(fileName)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// if IsIncrease == true, increase the text of label,
        /// otherwise, decrease.
        /// </summary>
        public void TextIncreaseOrReduce()
        {
            // Example: increasing from 4 gives 6, which is saved and added to each base size.
            // Increasing from 8 gives 10, which equals maxSpreadDigit, so the maximum toast shows
            // instead.
            if (IsIncrease)
            {
                if (SpreadDigit < maxSpreadDigit)
                {
                    SpreadDigit += 2;
                }
            }
            else
            {
                if (SpreadDigit > 0)
                {
                    SpreadDigit -= 2;
                }
            }

            // Reaching either bound shows a toast and returns here. The offset is then neither
            // saved nor applied to the font sizes, which keep their values from the previous step.
            if (SpreadDigit == 0)
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(TagName.LABEL_MIN_FONT_SIZE));
                return;
            }
            if (SpreadDigit == maxSpreadDigit)
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(TagName.LABEL_MAX_FONT_SIZE));
                return;
            }

            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NewsDetailFontSpreadDigit", SpreadDigit.ToString());
            // The bases here are FontSizeSLarge, FontSizeFixMicro and FontSizeMedium, while the
            // constructor starts from FontSizeLarge, FontSizeSSmall and FontSizeSSLarge.
            HeadlineFontSize = ThemeUtils.FontSizeSLarge() + SpreadDigit;
            SourceAndTimeFontSize = ThemeUtils.FontSizeFixMicro() + SpreadDigit;
            ContentWebViewFontSize = ThemeUtils.FontSizeMedium() + SpreadDigit;
            // The HTML is rebuilt only when article content has loaded.
            if (NewsContent != null)
                CreateContentWebViewSource();
        }

        public NewsDetailViewModel(String pNewsID)
        {
            NewsID = pNewsID;
            // Reads the saved offset with "0" as the default, so the first run uses the base sizes
            // unchanged.
            SpreadDigit = Utility.ParseInt(DependencyService.Get<ICrossPlatformServices>().ReadUserShared("NewsDetailFontSpreadDigit", "0"));

            HeadlineFontSize = ThemeUtils.FontSizeLarge() + SpreadDigit;
            SourceAndTimeFontSize = ThemeUtils.FontSizeSSmall() + SpreadDigit;
            ContentWebViewIsVisible = false;
            ContentWebViewSource = null;
            ContentWebViewFontSize = ThemeUtils.FontSizeSSLarge() + SpreadDigit;
        }
    }
}
