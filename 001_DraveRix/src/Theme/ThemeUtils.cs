/*
 * Supplies the app's sizes, colours, font sizes, image names and language or theme actions as
 * static members, so screens read one shared set of values. Fixed numbers and colours are returned
 * as constants, while theme colours and images are fetched through the IThemeServices
 * implementation from Xamarin.Forms DependencyService on every call. Header, tab and grid styling
 * depends on the logged-in trading account category from LoginManager, and buy/sell and rise/fall
 * styling depends on the IsBuyGreen and IsRiseGreen flags in RuntimeData. Nothing is cached, so a
 * change of account, flag, language or theme shows up on the next read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Runtime;

using Xamarin.Forms;

namespace DraveRix.Theme
{

    /// <summary>
    /// 系統主題工具
    /// </summary>
    public class ThemeUtils
    {
        #region 主題設定: 尺寸設定

        /// <summary>
        /// Input Box 的高度
        /// </summary>
        public static int InputBoxHeight
        {
            // The size members in this region return fixed numbers, and most take no account of
            // the platform. Changing a value here changes every layout that reads it.
            get { return 47; }
        }

        /// <summary>
        /// 一般情況下右方的箭頭尺寸
        /// </summary>
        public static int ArrowSize
        {
            get { return 30; }
        }

        /// <summary>
        /// 小型Menu圖示大小
        /// </summary>
        public static int MenuIconSizeS
        {
            get { return 25; }
        }

        /// <summary>
        /// 一般Menu圖示大小
        /// </summary>
        public static int MenuIconSizeN
        {
            get { return 30; }
        }

        /// <summary>
        /// 中型Menu圖示大小
        /// </summary>
        public static int MenuIconSizeM
        {
            get { return 52; }
        }

        /// <summary>
        /// 大型Menu圖示大小
        /// </summary>
        public static int MenuIconSizeL
        {
            get { return 90; }
        }

        /// <summary>
        /// 圖示的高
        /// </summary>
        public static int PicImageHeight
        {
            get { return 131; }
        }

        /// <summary>
        /// Header Bar的高度
        /// </summary>
        public static int PageHeaderHeight
        {
            get { return 40; }
        }

        /// <summary>
        /// 唯讀Selector的高
        /// </summary>
        public static double SlideSelectorHeight
        {
            // Unlike the other sizes this one is a double, so callers that need an int must
            // convert it.
            get { return 35; }
        }

        /// <summary>
        /// 取得分段控制項不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int SegmentedControlHeight()
        {
            // Starts at 0, so any platform other than iOS or Android gets a height of 0.
            int height = 0;

            switch (Device.OS)
            {
                case TargetPlatform.iOS:
                    // iOS uses a fixed 38.
                    height = 38;
                    break;

                case TargetPlatform.Android:
                    // Android reuses PageHeaderHeight (40), so changing that property also changes
                    // the Android segmented control height.
                    height = PageHeaderHeight;
                    break;
            }

            return height;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightLM()
        {
            // The ListRowHeight methods return the same value on every platform. In ascending
            // order they are S 20, SN 44, N 50, LN 60, LLN 65, M 75, LM 85, L 95, SL 105 and LL
            // 120.
            return 85;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightM()
        {
            return 75;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightLLN()
        {
            return 65;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightLN()
        {
            return 60;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightN()
        {
            return 50;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightSN()
        {
            return 44;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightL()
        {
            return 95;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightSL()
        {
            return 105;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightLL()
        {
            return 120;
        }

        /// <summary>
        /// 取得ListData不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int ListRowHeightS()
        {
            return 20;
        }

        /// <summary>
        /// 取得Entry不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int EntryHeightN()
        {
            // Entry heights are also the same on every platform: N is 35 and L is 45.
            return 35;
        }

        /// <summary>
        /// 取得Entry不同平台的高度
        /// </summary>
        /// <returns>高度(int)</returns>
        public static int EntryHeightL()
        {
            return 45;
        }
        #endregion

        #region 主題設定: 顏色設定

        /// <summary>
        /// 取得內容的背景色
        /// </summary>
        /// <returns>背景顏色</returns>
        public static Color ContentViewColor()
        {
            // A fixed white that does not come from the theme. It must stay in step with the hex
            // string in ContentViewColorHex.
            return Color.White;    // 白,
        }

        /// <summary>
        /// 取得內容的背景色Hex代碼
        /// </summary>
        /// <returns>背景顏色</returns>
        public static string ContentViewColorHex()
        {
            // The hex form of the white above, for callers that need a string instead of a Color.
            return "#FFFFFF";    // 白,
        }

        /// <summary>
        /// 取得Header的背景色
        /// </summary>
        /// <returns>背景顏色</returns>
        public static Color HeaderViewColor()
        {
            // A null, empty or whitespace category is handled before the enum conversion and gets
            // the virtual-account colour. This is the same choice as a VirtualAccount or unknown
            // category.
            if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                return GetColorByRscId("rsc_account_virtual_background_color");

            // The category string is converted to AccountCategory on each call. Only RealAccount
            // selects the real-account resource; VirtualAccount and every other value fall back to
            // the virtual one.
            switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
            {
                case AccountCategory.RealAccount:
                    // Each branch returns a Color from the current theme through GetColorByRscId,
                    // so a theme change alters the result without any change here.
                    return GetColorByRscId("rsc_account_real_background_color");

                case AccountCategory.VirtualAccount:
                    return GetColorByRscId("rsc_account_virtual_background_color");

                default:
                    return GetColorByRscId("rsc_account_virtual_background_color");
            }
        }

        /// <summary>
        /// 投資組合表格內文的背景色
        /// </summary>
        public static Color PortfolioGridBackgrounColor
        {
            get
            {
                // Same rule as HeaderViewColor: only a RealAccount category selects the real grid
                // colour, and a blank category gets the virtual one.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return GetColorByRscId("account_virtual_grid_background_color");

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return GetColorByRscId("account_real_grid_background_color");

                    case AccountCategory.VirtualAccount:
                        return GetColorByRscId("account_virtual_grid_background_color");

                    default:
                        return GetColorByRscId("account_virtual_grid_background_color");
                }
            }
        }

        /// <summary>
        /// 依實戰或虛擬帳號取得字體顏色
        /// </summary>
        public static Color AccountRealVirtualFontColor
        {
            get
            {
                // Same selection rule, applied to the font colour resource keys.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return GetColorByRscId("account_virtual_font_color");

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return GetColorByRscId("account_real_font_color");

                    case AccountCategory.VirtualAccount:
                        return GetColorByRscId("account_virtual_font_color");

                    default:
                        return GetColorByRscId("account_virtual_font_color");
                }
            }
        }

        /// <summary>
        /// 取得頁籤正常狀態下的字體顏色
        /// </summary>
        public static Color AccountRealVirtualTabNormalFontColor
        {
            get
            {
                // Same selection rule, for the normal (unselected) tab font colour.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return GetColorByRscId("headtab_account_virtual_normal_font_color");

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return GetColorByRscId("headtab_account_real_normal_font_color");

                    case AccountCategory.VirtualAccount:
                        return GetColorByRscId("headtab_account_virtual_normal_font_color");

                    default:
                        return GetColorByRscId("headtab_account_virtual_normal_font_color");
                }
            }
        }

        /// <summary>
        /// 頁籤左邊正常背景圖檔
        /// </summary>
        public static string HeaderTabImageFileNormalLeft
        {
            get
            {
                // Returns an image file name and does not resolve it. A real account gets the red
                // variant, and a blank, virtual or other category gets the blue one.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_left_blue";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_left_red";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_left_blue";
                    default:
                        return "header_tab_left_blue";
                }
            }
        }

        /// <summary>
        /// 頁籤中間正常背景圖檔
        /// </summary>
        public static string HeaderTabImageFileNormalMiddle
        {
            get
            {
                // The middle segment follows the same red/blue rule as the left segment.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_middle_blue";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_middle_red";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_middle_blue";
                    default:
                        return "header_tab_middle_blue";
                }
            }
        }

        /// <summary>
        /// 頁籤右邊正常背景圖檔
        /// </summary>
        public static string HeaderTabImageFileNormalRight
        {
            get
            {
                // The right segment follows the same red/blue rule.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_right_blue";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_right_red";

                    case AccountCategory.VirtualAccount:
                        return "header_tab_right_blue";

                    default:
                        return "header_tab_right_blue";
                }
            }
        }

        /// <summary>
        /// 頁籤左邊被選取的背景圖檔
        /// </summary>
        public static string HeaderTabImageFileSelectedLeft
        {
            get
            {
                // The selected-state names are the normal names with a "_hit" suffix. Renaming
                // image assets means updating both sets.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_left_blue_hit";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_left_red_hit";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_left_blue_hit";
                    default:
                        return "header_tab_left_blue_hit";
                }

            }
        }

        /// <summary>
        /// 頁籤中間被選取的背景圖檔
        /// </summary>
        public static string HeaderTabImageFileSelectedMiddle
        {
            get
            {
                // Selected middle segment; same category rule.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_middle_blue_hit";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_middle_red_hit";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_middle_blue_hit";
                    default:
                        return "header_tab_middle_blue_hit";
                }
            }
        }

        /// <summary>
        /// 頁籤右邊被選取的背景圖檔
        /// </summary>
        public static string HeaderTabImageFileSelectedRight
        {
            get
            {
                // Selected right segment; same category rule.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_right_blue_hit";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_right_red_hit";

                    case AccountCategory.VirtualAccount:
                        return "header_tab_right_blue_hit";

                    default:
                        return "header_tab_right_blue_hit";
                }
            }
        }

        /// <summary>
        /// 頁籤左邊正常與選取的Drawable Selector
        /// </summary>
        public static string HeaderTabDrawableSelectorLeft
        {
            get
            {
                // Returns the name of a selector resource that pairs the normal and selected
                // images. Red is used only for a real account.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_left_blue_selector";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_left_red_selector";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_left_blue_selector";
                    default:
                        return "header_tab_left_blue_selector";
                }
            }
        }

        /// <summary>
        /// 頁籤中間正常與選取的Drawable Selector
        /// </summary>
        public static string HeaderTabDrawableSelectorMiddle
        {
            get
            {
                // Middle selector; same category rule.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_middle_blue_selector";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_middle_red_selector";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_middle_blue_selector";
                    default:
                        return "header_tab_middle_blue_selector";
                }
            }
        }

        /// <summary>
        /// 頁籤右邊正常與選取的Drawable Selector
        /// </summary>
        public static string HeaderTabDrawableSelectorRight
        {
            get
            {
                // Right selector; same category rule.
                if (string.IsNullOrWhiteSpace(LoginManager.GetInstance().TradingAccCategory))
                    return "header_tab_right_blue_selector";

                switch (StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory))
                {
                    case AccountCategory.RealAccount:
                        return "header_tab_right_red_selector";
                    case AccountCategory.VirtualAccount:
                        return "header_tab_right_blue_selector";

                    default:
                        return "header_tab_right_blue_selector";
                }
            }
        }

        /// <summary>
        /// 取得ListData的header背景色
        /// </summary>
        /// <returns>背景顏色</returns>
        public static Color ListHeaderBgColor()
        {
            // A fixed colour, not read from the theme, so theme changes do not affect list
            // headers.
            return Color.FromHex("#F2F6F9");
        }

        /// <summary>
        /// 取得超連結的顏色
        /// </summary>
        /// <returns>超連結顏色</returns>
        public static Color LinkTextColor()
        {
            // A fixed RGB colour that is also independent of the theme.
            return Color.FromRgb(93, 106, 131);  // R:93,G:106,B:131
        }

        /// <summary>
        /// 取得分隔線的顏色
        /// </summary>
        /// <returns>分隔線顏色</returns>
        public static Color SeparatorColor()
        {
            // Unlike the two colours above, the separator colour comes from the current theme.
            return GetColorByRscId("separator_line_color");
        }

        #endregion

        #region 主題設定: 文字字型大小

        /// <summary>
        /// 取得字型大小(最小7號字)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSevenMicro()
        {
            // With FontSizePT on iOS or Android, this gives 160 * 3.15 / 72 = 7.0; on the third
            // platform it gives 240 * 3.15 / 72 = 10.5.
            return FontSizePT(3.15);   // 實體 7.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(最小8號字)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeEightMicro()
        {
            return FontSizePT(3.6);   // 實體 8.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(最小9號字)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeNineMicro()
        {
            return FontSizePT(4.05);    //實體 9.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(既小又小)SSmall
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSSMicro()
        {
            return FontSizePT(4.5);    //實體 10.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Small)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSMicro()
        {
            return FontSizePT(4.95);    //實體 11.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(即Mi)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeMicro()
        {
            // The Micro, Small, Medium, Large and Default members ask Xamarin.Forms for the
            // platform's named Label size, so they do not go through FontSizePT.
            return Device.GetNamedSize(NamedSize.Micro, typeof(Label));
        }

        /// <summary>
        /// 取得字型大小(微軟填寫 12.0 : Micro)
        /// </summary>
        /// <returns>systemFont</returns>    
        public static double FontSizeFixMicro()
        {
            // 160 * 5.4 / 72 = 12.0 on iOS and Android.
            return FontSizePT(5.4);    // 實體 12.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Small)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSSmall()
        {
            return FontSizePT(5.85);    //實體 13.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Small)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSmall()
        {
            return Device.GetNamedSize(NamedSize.Small, typeof(Label));
        }

        /// <summary>
        /// 取得字型大小(Medium)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSSMedium()
        {
            return FontSizePT(6.75);   // 實體 15.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Medium)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSMedium()
        {
            return FontSizePT(7.2);   // 實體 16.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Medium)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeMMedium()
        {
            return FontSizePT(7.65);   // 實體 17.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Medium)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeLMedium()
        {
            // On iOS and Android, 7.1 gives 160 * 7.1 / 72 ≈ 15.78.
            return FontSizePT(7.1);
        }

        /// <summary>
        /// 取得字型大小(Medium)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeMedium()
        {
            return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
        }

        /// <summary>
        /// 取得字型大小(Large)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSSLarge()
        {
            return FontSizePT(8.55);   // 實體 19.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Large)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSLarge()
        {
            // 160 * 9.0 / 72 = 20.0 on iOS and Android.
            return FontSizePT(9.0);   // 實體 20.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Large)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeMLarge()
        {
            return FontSizePT(9.45);   // 實體 21.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Large)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeLarge()
        {
            return Device.GetNamedSize(NamedSize.Large, typeof(Label));
        }

        /// <summary>
        /// 取得字型大小(大Large)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeLLarge()
        {
            return FontSizePT(11.0);   // 實體 25.0 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(大Large)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeLLLarge()
        {
            // 160 * 11.7 / 72 = 26.0 on iOS and Android.
            return FontSizePT(11.7);   // 實體 25.5 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Larger)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeSLarger()
        {
            return FontSizePT(13.5);   // 實體 30 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Larger)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeLarger()
        {
            return FontSizePT(13.95);   // 實體 31 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Largest)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeLargest()
        {
            // 160 * 15.75 / 72 = 35.0 on iOS and Android.
            return FontSizePT(15.75);   // 實體 35 * 72 / 16
        }

        /// <summary>
        /// 取得字型大小(Default)
        /// </summary>
        /// <returns>systemFont</returns>
        public static double FontSizeDefault()
        {
            // The platform default Label size. It depends on the device, not on any value in this
            // class.
            return Device.GetNamedSize(NamedSize.Default, typeof(Label));
        }

        #endregion

        #region Common

        /// <summary>
        /// Every fixed font size in this class passes through here, so changing the factor rescales
        /// all of them together.
        /// </summary>
        public static double FontSizePT(double ptSize)
        {
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // the factor is 160 / 72 on iOS and Android and 240 / 72 on the third platform. For
            // example, ptSize 9.0 gives 20.0 and 30.0.
            return Device.OnPlatform(160, 160, 240) * ptSize / 72.0;   // dpi / 72 * PT大小
        }

        public static ImageSource GetDefaultUserIcon()
        {
            // Stays null on any platform other than iOS or Android, so callers there get no icon.
            ImageSource rtn = null;

            switch (Device.OS)
            {
                case TargetPlatform.iOS:
                    // On iOS the file is loaded from an Images folder path; on Android only the
                    // bare file name is used.
                    rtn = ImageSource.FromFile("Images/default_icon.png");
                    break;

                case TargetPlatform.Android:
                    rtn = ImageSource.FromFile("default_icon.png");
                    break;
            }

            return rtn;
        }

        /// <summary>
        /// 將Stream轉成Byte
        /// </summary>
        /// <param name="input">輸入型態Stream</param>
        /// <returns>轉換結果 (Stream to Byte)</returns>
        public static byte[] StreamToByte(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // CopyTo reads from the input's current position to its end, so bytes before that
                // position are left out. The input stream is not disposed here.
                input.CopyTo(ms);
                // ToArray copies the buffer before the MemoryStream is disposed, so the returned
                // array stays valid.
                return ms.ToArray();
            }
        }

        /// <summary>        
        /// <br />目前是回傳藍色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetBuyColor()
        {
            // Both theme colours are looked up on every call, before the flag decides which one is
            // returned.
            Color colorBlue = GetColorByRscId("buy_sell_blue_font_color");
            Color colorRed = GetColorByRscId("buy_sell_red_font_color");

            // When IsBuyGreen is true, the buy colour is the blue resource; when it is false, it
            // is the red one.
            return !RuntimeData.GetInstance().IsBuyGreen() ? colorRed : colorBlue;
        }

        /// <summary>        
        /// <br />目前是回傳紅色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetSellColor()
        {
            Color blue = GetColorByRscId("buy_sell_blue_font_color");
            Color red = GetColorByRscId("buy_sell_red_font_color");

            // The reverse of GetBuyColor: the flag set to true gives red, so buy and sell always
            // get opposite colours.
            return !RuntimeData.GetInstance().IsBuyGreen() ? blue : red;
        }

        public static Color GetBuySellColor(Side pSide)
        {
            // The buy colour is computed first, even for Sell. Any Side value other than Sell
            // keeps the buy colour.
            Color rtn = GetBuyColor();
            if (Side.Sell == pSide)
                rtn = GetSellColor();

            return rtn;
        }

        /// <summary>        
        /// <br />目前是回傳藍色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetBuyPriceTextColor
        {
            // The price text colours follow the same IsBuyGreen rule, using the price_* colour
            // resources.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("price_red_font_color") : GetColorByRscId("price_blue_font_color"); }
        }

        /// <summary>        
        /// <br />目前是回傳紅色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetSellPriceTextColor
        {
            // The sell price text colour is the opposite of the buy price text colour.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("price_blue_font_color") : GetColorByRscId("price_red_font_color"); }
        }

        public static string GetBuyPriceImageFile
        {
            // These members return resource names only. True selects the blue name for buy and the
            // red name for sell.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_price_red_bg" : "buy_sell_price_blue_bg"; }
        }

        public static string GetSellPriceImageFile
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_price_blue_bg" : "buy_sell_price_red_bg"; }
        }

        public static string GetBuyPriceImageDrawableSelector
        {
            // Selector names for price backgrounds follow the same flag rule.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_red_price_drawable_selector" : "buy_sell_blue_price_drawable_selector"; }
        }

        public static string GetSellPriceImageDrawableSelector
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_blue_price_drawable_selector" : "buy_sell_red_price_drawable_selector"; }
        }

        public static string GetBuyImageFile
        {
            // Order background image names; the flag set to true gives blue for buy.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_red_bg" : "buy_sell_blue_bg"; }
        }

        public static string GetSellImageFile
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_blue_bg" : "buy_sell_red_bg"; }
        }

        public static string GetBuyImageDrawableSelector
        {
            // Selector names for order backgrounds; buy and sell are always opposite.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_red_drawable_selector" : "buy_sell_blue_drawable_selector"; }
        }

        public static string GetSellImageDrawableSelector
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? "buy_sell_blue_drawable_selector" : "buy_sell_red_drawable_selector"; }
        }

        /// <summary>                
        /// <br />目前是回傳藍色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static ImageSource GetBuyImage()
        {
            // Both images are resolved through the theme service before the flag picks one.
            ImageSource blue = GetImageSource("buy_sell_blue_bg");
            ImageSource red = GetImageSource("buy_sell_red_bg");

            return !RuntimeData.GetInstance().IsBuyGreen() ? red : blue;
        }

        /// <summary>        
        /// <br />目前是回傳紅色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static ImageSource GetSellImage()
        {
            ImageSource blue = GetImageSource("buy_sell_blue_bg");
            ImageSource red = GetImageSource("buy_sell_red_bg");

            // The flag set to true gives the red image for sell.
            return !RuntimeData.GetInstance().IsBuyGreen() ? blue : red;
        }

        public static ImageSource GetBuySellImage(Side pSide)
        {
            // As in GetBuySellColor, only Side.Sell gets the sell image, and every other side gets
            // the buy image.
            ImageSource rtn = GetBuyImage();
            if (Side.Sell == pSide)
                rtn = GetSellImage();

            return rtn;
        }

        /// <summary>        
        /// <br />目前是回傳藍色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetBuyBackgroundColor
        {
            // The flag set to true gives the blue background for buy; the sell property returns
            // the opposite resource.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("buy_sell_red_background_color") : GetColorByRscId("buy_sell_blue_background_color"); }
        }

        /// <summary>        
        /// <br />目前是回傳紅色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetSellBackgroundColor
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("buy_sell_blue_background_color") : GetColorByRscId("buy_sell_red_background_color"); }
        }

        /// <summary>        
        /// <br />目前是回傳藍色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetBuyLightBackgroundColor
        {
            // The light background variants use the same rule with their own resource keys.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("buy_sell_light_red_background_color") : GetColorByRscId("buy_sell_light_blue_background_color"); }
        }

        /// <summary>        
        /// <br />目前是回傳紅色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color GetSellLightBackgroundColor
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("buy_sell_light_blue_background_color") : GetColorByRscId("buy_sell_light_red_background_color"); }
        }

        /// <summary>
        /// <br />目前是回傳藍色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color BuyCircleBoxBackgroundColor
        {
            // The circle box colours use the same rule with the circle resource keys.
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("buy_sell_circle_red_background_color") : GetColorByRscId("buy_sell_circle_blue_background_color"); }
        }

        /// <summary>
        /// <br />目前是回傳紅色 (因為預設值 IsBuyGreen = true)
        /// </summary>
        public static Color SellCircleBoxBackgroundColor
        {
            get { return !RuntimeData.GetInstance().IsBuyGreen() ? GetColorByRscId("buy_sell_circle_blue_background_color") : GetColorByRscId("buy_sell_circle_red_background_color"); }
        }

        /// <summary>        
        /// <br />目前是回傳綠色 (因為預設值 IsRiseGreen = true)
        /// </summary>
        public static Color GetRiseColor()
        {
            // Both rise/fall colours are looked up on every call.
            Color green = GetColorByRscId("raise_fall_green_font_color");
            Color red = GetColorByRscId("raise_fall_red_font_color");

            // When IsRiseGreen is true, rises are green; when it is false, they are red.
            return !RuntimeData.GetInstance().IsRiseGreen() ? red : green;
        }

        /// <summary>        
        /// <br />目前是回傳紅色 (因為預設值 IsRiseGreen = true)
        /// </summary>
        public static Color GetFallColor()
        {
            Color green = GetColorByRscId("raise_fall_green_font_color");
            Color red = GetColorByRscId("raise_fall_red_font_color");

            // Falls always get the opposite colour from rises.
            return !RuntimeData.GetInstance().IsRiseGreen() ? green : red;
        }

        public static Color GetRiseFallColor(decimal pPrice)
        {
            // CompareTo against zero gives the sign: 1.5 is positive, so it gets the rise colour;
            // -0.2 gets the fall colour.
            int diff = pPrice.CompareTo(0M);
            if (diff > 0)
                return GetRiseColor();
            else if (diff < 0)
                return GetFallColor();

            // Exactly zero gets the neutral system font colour instead of a rise or fall colour.
            return GetColorByRscId("sys_font_color");
        }

        public static Color GetGrossProfitColor(decimal pPrice)
        {
            // Gross profit uses the same sign rule, so a profit shows in the rise colour and a
            // loss in the fall colour.
            return GetRiseFallColor(pPrice);
        }

        public static ImageSource GetRiseImage()
        {
            ImageSource green = GetImageSource("stock_raise_green");
            ImageSource red = GetImageSource("stock_raise_red");

            // Rise and fall arrow images follow IsRiseGreen in the same way as the colours.
            return !RuntimeData.GetInstance().IsRiseGreen() ? red : green;
        }

        public static ImageSource GetFallImage()
        {
            ImageSource green = GetImageSource("stock_fall_green");
            ImageSource red = GetImageSource("stock_fall_red");

            return !RuntimeData.GetInstance().IsRiseGreen() ? green : red;
        }

        public static ImageSource SetArrowImage(string pValue)
        {
            // Null or empty counts as 0. Otherwise the string is parsed as a float with the
            // current culture, and non-numeric text throws. For example, "-0.5" gives the fall
            // image.
            float d = string.IsNullOrEmpty(pValue) ? 0.0f : Convert.ToSingle(pValue);
            if (d > 0.0f)
                return GetRiseImage();
            else if (d < 0.0f)
                return GetFallImage();

            // Zero, or an empty value, returns null, so callers must allow for having no image.
            return null;
        }

        public static ImageSource GetRiseFallImage(decimal pPrice)
        {
            // Same sign rule as GetRiseFallColor, but zero gives null instead of a neutral image.
            int diff = pPrice.CompareTo(0M);
            if (diff > 0)
                return GetRiseImage();
            else if (diff < 0)
                return GetFallImage();

            return null;
        }

        #endregion

        #region 改變語系
        /// <summary>
        /// 改變語系
        /// </summary>
        public static void ChangeLanguage(string pLanguageName)
        {
            // The language is applied first and saved second under the "languagesID" key, so if
            // applying it throws, the choice is not saved.
            DependencyService.Get<IThemeServices>().ChangeLanguage(pLanguageName);
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("languagesID", pLanguageName);
        }

        /// <summary>
        /// 目前使用語系
        /// </summary>
        public static Language GetCurrentLanguage()
        {
            // The service returns the current language as a string, which Language.ValueOf turns
            // into a Language value.
            return Language.ValueOf(DependencyService.Get<IThemeServices>().GetCurrentLanguage());
        }

        /// <summary>
        /// 讀取語系
        /// </summary>
        public static void ReadLanguage(List<string> pLangs)
        {
            // Passes the list straight to the theme service, which decides which languages are
            // loaded.
            DependencyService.Get<IThemeServices>().ReadLanguage(pLangs);
        }

        /// <summary>
        /// 取得語系設定檔裡的資訊
        /// </summary>
        public static string GetLabel(string pLabelID)
        {
            // Label lookup is delegated to the theme service, so the result follows the most
            // recent ChangeLanguage call.
            return DependencyService.Get<IThemeServices>().GetLabel(pLabelID);
        }

        #endregion

        #region 改變主題

        /// <summary>
        /// 改變主題
        /// </summary>
        public static void ChangeTheme(string pThemeID)
        {
            // As with languages, the theme is applied before its ID is saved under the "ThemeID"
            // key.
            DependencyService.Get<IThemeServices>().ChangeTheme(pThemeID);
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("ThemeID", pThemeID);
        }

        /// <summary>
        /// 目前使用的主題
        /// </summary>
        public static string GetCurrentThemeID()
        {
            // The service reports the active theme ID.
            return DependencyService.Get<IThemeServices>().GetCurrentThemeID();
        }

        /// <summary>
        /// Unzip Theme
        /// </summary>
        public static void UnZipTheme(string pThemeID)
        {
            // Delegates unpacking of the theme's files to the platform service.
            DependencyService.Get<IThemeServices>().UnZipTheme(pThemeID);
        }

        /// <summary>
        /// 取得顏色
        /// </summary>
        public static Color GetColorByRscId(string pRscID)
        {
            // Every theme colour in this class comes through here. The service is resolved again
            // on each call, so nothing is cached.
            return DependencyService.Get<IThemeServices>().GetColorByRscId(pRscID);
        }

        /// <summary>
        /// 取得圖片
        /// </summary>
        public static ImageSource GetImageSource(string pFileName)
        {
            // Every theme image in this class comes through here, resolved in the same way as
            // colours.
            return DependencyService.Get<IThemeServices>().GetImageSource(pFileName);
        }

        public static string GetResourceValueByRscId(string pRscID)
        {
            // Returns a raw string resource from the current theme through the same service.
            return DependencyService.Get<IThemeServices>().GetResourceValueByRscId(pRscID);
        }

        #endregion
    }

}
