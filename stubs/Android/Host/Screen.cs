// Stand-in for the phone's screen: the page shown as text, each visible element in reading order,
// the ones a finger can use numbered so that commands can address them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace DraveRix.Host
{
    sealed class Target
    {
        /// <summary>
        /// The element touched; for a list row, its cell.
        /// </summary>
        public Element Element;
        public ListView List;
        public int Row;

        /// <summary>
        /// A native view of the app's own (no element): what a touch on it does.
        /// </summary>
        public Action Native;
    }

    sealed class Screen
    {
        readonly List<StringBuilder> mvLines = new List<StringBuilder>();

        /// <summary>
        /// The gesture recognizers of the tappable box being walked.
        /// </summary>
        IList<IGestureRecognizer> mvTaps;

        public readonly List<Target> Targets = new List<Target>();

        /// <summary>
        /// The first list or scroll view on the page: what `scroll` alone scrolls.
        /// </summary>
        public Element FirstScroller;

        public string Text
        {
            get { return string.Concat(mvLines.Select(l => l.ToString() + Environment.NewLine)); }
        }

        public void Draw(Element pPage)
        {
            WalkChildren(pPage, null, "");
        }

        /// <summary>
        /// The public OnTapped(EventArgs) through which a custom control's renderer reports a click.
        /// </summary>
        public static MethodInfo TapMethod(Element pElement)
        {
            return pElement.GetType().GetMethod("OnTapped", new[] { typeof(EventArgs) });
        }

        /// <summary>
        /// The public ScanFile(string) through which a camera view takes an image file as its frame.
        /// </summary>
        public static MethodInfo ScanMethod(Element pElement)
        {
            return pElement.GetType().GetMethod("ScanFile", new[] { typeof(string) });
        }

        /// <summary>
        /// The items of a slide selector (ItemSource and OnSlideValueChanged); null for other elements.
        /// </summary>
        public static IList SlideItems(Element pElement)
        {
            var lvType = pElement.GetType();
            return lvType.GetMethod("OnSlideValueChanged") == null ? null : lvType.GetProperty("ItemSource")?.GetValue(pElement) as IList ?? new object[0];
        }

        /// <summary>
        /// pRow: the line that collects the texts inside a list row or a tappable box; null outside.
        /// </summary>
        void Walk(Element pElement, StringBuilder pRow, string pIndent)
        {
            if (pElement is VisualElement lvVisual && !lvVisual.IsVisible)
            {
                return;
            }
            switch (pElement)
            {
                case Label lvLabel when !IsTappable(pElement):
                    AddText(pRow, pIndent, LabelText(lvLabel));
                    return;
                case Button lvButton:
                    AddTarget(new Target { Element = pElement }, pIndent, "button \"" + Clean(lvButton.Text) + "\"");
                    return;
                case ImageButton _:
                    AddTarget(new Target { Element = pElement }, pIndent, "image " + ImageName(pElement));
                    return;
                case Entry lvEntry:
                    AddTarget(new Target { Element = pElement }, pIndent, "entry " + Field(lvEntry.IsPassword ? new string('*', (lvEntry.Text ?? "").Length) : lvEntry.Text, lvEntry.Placeholder));
                    return;
                case Editor lvEditor:
                    // An editor subclass may hide Placeholder with its own (new), which its renderer shows.
                    AddTarget(new Target { Element = pElement }, pIndent, "editor " + Field(lvEditor.Text,
                        lvEditor.GetType().GetProperty("Placeholder", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.GetValue(lvEditor) as string ?? lvEditor.Placeholder));
                    return;
                case Picker lvPicker:
                    AddTarget(new Target { Element = pElement }, pIndent, "picker " + Field(lvPicker.SelectedIndex < 0 ? "" : lvPicker.Items[lvPicker.SelectedIndex], lvPicker.Title)
                        + " {" + string.Join(" | ", lvPicker.Items.Select((t, i) => (i + 1) + " " + t)) + "}");
                    return;
                case DatePicker lvDate:
                    AddTarget(new Target { Element = pElement }, pIndent, "date " + lvDate.Date.ToString("yyyy-MM-dd"));
                    return;
                case Switch lvSwitch:
                    AddTarget(new Target { Element = pElement }, pIndent, "switch " + (lvSwitch.IsToggled ? "on" : "off"));
                    return;
                case CheckBox lvCheckBox:
                    AddTarget(new Target { Element = pElement }, pIndent, "checkbox " + (lvCheckBox.IsChecked ? "on" : "off"));
                    return;
                case ActivityIndicator lvIndicator:
                    AddText(pRow, pIndent, lvIndicator.IsRunning ? "(loading)" : null);
                    return;
                case View _ when ScanMethod(pElement) != null:
                    AddTarget(new Target { Element = pElement }, pIndent, "camera");
                    return;
                case WebView lvWeb:
                    DeviceHost.svScripts.TryGetValue(lvWeb, out string lvScript);
                    DeviceHost.svPages.TryGetValue(lvWeb, out string lvPage);
                    AddText(pRow, pIndent, "(web page " + (lvPage != null ? PageText(lvPage) : (lvWeb.Source as UrlWebViewSource)?.Url ?? PageText((lvWeb.Source as HtmlWebViewSource)?.Html))
                        + (lvScript == null ? "" : ", ran " + (lvScript.Length > 80 ? lvScript.Substring(0, 80) + "..." : lvScript)) + ")");
                    return;
                case ListView lvList:
                    DrawList(lvList, pIndent);
                    return;
            }
            var lvSlideItems = SlideItems(pElement);
            if (lvSlideItems != null)
            {
                object lvCurrent = pElement.GetType().GetProperty("CurrentItem")?.GetValue(pElement);
                AddTarget(new Target { Element = pElement }, pIndent, "selector {" + string.Join(" | ", lvSlideItems.Cast<object>().Select((o, i) =>
                    o == lvCurrent ? "[" + (i + 1) + " " + ItemText(o) + "]" : (i + 1) + " " + ItemText(o))) + "}");
                return;
            }
            var lvPagerPage = PagerPage(pElement, out string lvPagerText);
            if (lvPagerPage != null)
            {
                var lvPageRow = IsTappable(lvPagerPage) ? AddTarget(new Target { Element = lvPagerPage }, pIndent, lvPagerText) : null;
                if (lvPageRow == null)
                {
                    AddText(pRow, pIndent, lvPagerText);
                }
                WalkChildren(lvPagerPage, lvPageRow, pIndent + "  ");
                return;
            }
            if (FirstScroller == null && pElement is ScrollView)
            {
                FirstScroller = pElement;
            }
            bool lvTappable = IsTappable(pElement);
            if (lvTappable && pElement is Image)
            {
                AddTarget(new Target { Element = pElement }, pIndent, "image " + ImageName(pElement));
            }
            else if (lvTappable && pElement is Label lvTapLabel)
            {
                AddText(AddTarget(new Target { Element = pElement }, pIndent, "tap:"), pIndent, LabelText(lvTapLabel));
            }
            else if (lvTappable)
            {
                var lvOuterTaps = mvTaps;
                mvTaps = (pElement as View)?.GestureRecognizers;
                WalkChildren(pElement, AddTarget(new Target { Element = pElement }, pIndent, "tap:"), pIndent + "  ");
                mvTaps = lvOuterTaps;
            }
            else if (pRow == null && pElement is Grid lvGrid)
            {
                foreach (var lvGridRow in lvGrid.Children.GroupBy(Grid.GetRow).OrderBy(g => g.Key))
                {
                    WalkLine(lvGridRow.OrderBy(Grid.GetColumn), pIndent);
                }
            }
            else if (pRow == null && pElement is StackLayout lvStack && lvStack.Orientation == StackOrientation.Horizontal)
            {
                WalkLine(lvStack.Children, pIndent);
            }
            else if (pElement is Layout && ((IElementController)pElement).LogicalChildren.Count == 0 && DeviceHost.NativeTexts?.Invoke((Layout)pElement) is IEnumerable<string> lvNative)
            {
                AddText(pRow, pIndent, string.Join(" | ", lvNative));
            }
            else
            {
                WalkChildren(pElement, pRow, pIndent);
            }
        }

        /// <summary>
        /// The page a pager (ItemsSource, ItemTemplate, Position) shows, made from its template for
        /// the item at Position as its renderer makes it, and the line that tells it ("page 1/2:");
        /// null for other elements and an empty pager.
        /// </summary>
        static View PagerPage(Element pElement, out string pText)
        {
            pText = null;
            var lvType = pElement.GetType();
            var lvItems = lvType.GetProperty("ItemsSource")?.GetValue(pElement) as IList;
            var lvTemplate = lvType.GetProperty("ItemTemplate")?.GetValue(pElement) as DataTemplate;
            var lvPosition = lvType.GetProperty("Position")?.GetValue(pElement) as int?;
            if (lvItems == null || lvTemplate == null || lvPosition == null || lvPosition < 0 || lvPosition >= lvItems.Count)
            {
                return null;
            }
            object lvItem = lvItems[lvPosition.Value];
            var lvPage = (View)((lvTemplate as DataTemplateSelector)?.SelectTemplate(lvItem, pElement) ?? lvTemplate).CreateContent();
            lvPage.BindingContext = lvItem;
            pText = "page " + (lvPosition + 1) + "/" + lvItems.Count + ":";
            return lvPage;
        }

        /// <summary>
        /// The text a web page shows (given as HTML or fetched from its address): no head or scripts, a line for each block.
        /// </summary>
        static string PageText(string pHtml)
        {
            string lvText = Regex.Replace(pHtml ?? "", @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            lvText = Regex.Replace(lvText, @"<br\s*/?>|</(p|div|tr|li|h\d)\s*>", "\n", RegexOptions.IgnoreCase);
            lvText = Regex.Replace(lvText, @"</t[dh]\s*>", " ", RegexOptions.IgnoreCase);
            return System.Net.WebUtility.HtmlDecode(Regex.Replace(lvText, "<[^>]*>", "")).Trim();
        }

        /// <summary>
        /// Views side by side (a horizontal stack, a grid row) share one line of text while they
        /// hold only a few texts and nothing that scrolls.
        /// </summary>
        void WalkLine(IEnumerable<Element> pChildren, string pIndent)
        {
            var lvChildren = pChildren.ToList();
            int lvBudget = 8;
            var lvLine = lvChildren.All(c => Fits(c, ref lvBudget)) ? new StringBuilder(pIndent + "   ") : null;
            if (lvLine != null)
            {
                mvLines.Add(lvLine);
            }
            foreach (var lvChild in lvChildren)
            {
                Walk(lvChild, lvLine, pIndent);
            }
            if (lvLine != null && lvLine.ToString().Trim().Length == 0)
            {
                mvLines.Remove(lvLine);
            }
        }

        static bool Fits(Element pElement, ref int pBudget)
        {
            if (pElement is ListView || pElement is ScrollView || pElement is WebView || pElement is Label && --pBudget < 0)
            {
                return false;
            }
            foreach (var lvChild in ((IElementController)pElement).LogicalChildren)
            {
                if (!Fits(lvChild, ref pBudget))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A view inside a tappable box that only shares the box's tap recognizers is part of the
        /// box, not a target of its own.
        /// </summary>
        bool IsTappable(Element pElement)
        {
            var lvTaps = (pElement as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();
            return lvTaps.Any(g => mvTaps == null || !mvTaps.Contains(g)) || TapMethod(pElement) != null;
        }

        static string LabelText(Label pLabel)
        {
            return pLabel.FormattedText?.ToString() ?? pLabel.Text;
        }

        void WalkChildren(Element pElement, StringBuilder pRow, string pIndent)
        {
            foreach (var lvChild in ((IElementController)pElement).LogicalChildren.ToList())
            {
                Walk(lvChild, pRow, pIndent);
            }
        }

        /// <summary>
        /// Each row made from the list's template for its item, as the platform's adapter makes it,
        /// followed by the items of its long-press menu, between the list's header and footer.
        /// </summary>
        void DrawList(ListView pList, string pIndent)
        {
            if (FirstScroller == null)
            {
                FirstScroller = pList;
            }
            if (pList.Header is Element lvHeader)
            {
                Walk(lvHeader, null, pIndent);
            }
            var lvItems = pList.TemplatedItems;
            for (int i = 0; i < lvItems.Count; i++)
            {
                var lvCell = lvItems[i];
                var lvRow = AddTarget(new Target { Element = lvCell, List = pList, Row = i }, pIndent, "row:");
                if (lvCell is TextCell lvTextCell)
                {
                    AddText(lvRow, pIndent, lvTextCell.Text);
                    AddText(lvRow, pIndent, lvTextCell.Detail);
                }
                else if (lvCell is ViewCell lvViewCell && lvViewCell.View != null)
                {
                    LayoutCell(pList, lvViewCell);
                    Walk(lvViewCell.View, lvRow, pIndent + "  ");
                }
                foreach (var lvAction in lvCell.ContextActions)
                {
                    AddTarget(new Target { Element = lvAction }, pIndent + "  ", "menu \"" + Clean(lvAction.Text) + "\"");
                }
            }
            if (pList.Footer is Element lvFooter)
            {
                Walk(lvFooter, null, pIndent);
            }
        }

        static void LayoutCell(ListView pList, ViewCell pCell)
        {
            var lvView = pCell.View;
            if (!lvView.IsPlatformEnabled)
            {
                DeviceHost.CreateRenderer?.Invoke(pCell);
            }
            DeviceHost.EnablePlatform(lvView);
            double lvWidth = pList.Width > 0 ? pList.Width : Device.Info.ScaledScreenSize.Width;
            double lvHeight = pCell.Height > 0 ? pCell.Height
                : !pList.HasUnevenRows && pList.RowHeight > 0 ? pList.RowHeight
                : lvView.Measure(lvWidth, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;
            var lvBounds = new Rectangle(0, 0, lvWidth, lvHeight);
            if (lvView.Bounds != lvBounds)
            {
                lvView.Layout(lvBounds);
            }
        }

        public void AddNative(string pText, Action pTouch)
        {
            AddTarget(new Target { Native = pTouch }, "", pText);
        }

        StringBuilder AddTarget(Target pTarget, string pIndent, string pText)
        {
            Targets.Add(pTarget);
            bool lvDisabled = pTarget.Element is VisualElement lvVisual && !lvVisual.IsEnabled || pTarget.Element is Cell lvCell && !lvCell.IsEnabled;
            var lvLine = new StringBuilder(pIndent + "[" + Targets.Count + "] " + pText + (lvDisabled ? " (disabled)" : ""));
            mvLines.Add(lvLine);
            return lvLine;
        }

        void AddText(StringBuilder pRow, string pIndent, string pText)
        {
            string lvText = Clean(pText);
            if (lvText.Length == 0)
            {
                return;
            }
            if (pRow == null)
            {
                mvLines.Add(new StringBuilder(pIndent + "    " + lvText));
            }
            else
            {
                char lvLast = pRow[pRow.Length - 1];
                pRow.Append(lvLast == ':' || lvLast == ' ' ? " " : " | ").Append(lvText);
            }
        }

        static string Clean(string pText)
        {
            return Regex.Replace((pText ?? "").Trim(), @"\s*[\r\n]+\s*", " / ");
        }

        static string Field(string pText, string pPlaceholder)
        {
            return "\"" + Clean(pText) + "\"" + (string.IsNullOrEmpty(pPlaceholder) ? "" : " (" + Clean(pPlaceholder) + ")");
        }

        static string ItemText(object pItem)
        {
            // An item shown only by its colours (no text) goes by its value.
            return pItem?.GetType().GetProperty("DisplayText")?.GetValue(pItem) as string ?? pItem?.GetType().GetProperty("DisplayValue")?.GetValue(pItem) as string ?? pItem?.ToString();
        }

        /// <summary>
        /// What a person would call the image: its automation id, the skin image it shows, or its
        /// source's file or address.
        /// </summary>
        static string ImageName(Element pElement)
        {
            if (!string.IsNullOrEmpty(pElement.AutomationId))
            {
                return pElement.AutomationId;
            }
            foreach (var lvName in new[] { "ImageFile", "DrawableSelector" })
            {
                if (pElement.GetType().GetProperty(lvName)?.GetValue(pElement) is string lvFile && lvFile.Length > 0)
                {
                    return lvFile;
                }
            }
            var lvSource = (pElement as Image)?.Source ?? (pElement as ImageButton)?.Source;
            return Path.GetFileName((lvSource as FileImageSource)?.File) ?? (lvSource as UriImageSource)?.Uri?.ToString() ?? "(no name)";
        }
    }
}
