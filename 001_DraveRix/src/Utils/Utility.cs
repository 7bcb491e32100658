/*
 * Static helpers for text, number, date and HTML handling. Numeric parsing and formatting use a
 * fixed en-US culture and strip commas first through ReplaceNumComma, so "1,234.5" becomes 1234.5
 * before parsing. The Format methods then render with the patterns defined at the top and fall
 * back to a hyphen for null or non-numeric input. Date helpers convert between DateTime values and
 * millisecond counts since 1970 and parse RFC 1123 style strings. The rest covers comma-separated
 * list editing, email checks and masking, hex and Base64 conversion, and regex-based tag
 * stripping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Threading.Tasks;
using DraveRix.Models;
using Xamarin.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using Plugin.Media.Abstractions;
using ExifLib;

namespace DraveRix.Utils
{
    public class Utility
    {
        #region Constant data

        /// <summary>
        /// Each DECIMALFORMATn pattern groups thousands with commas and always shows n decimal
        /// places; under en-US, 1234.5 with DECIMALFORMAT3 gives "1,234.500".
        /// </summary>
        public const String DECIMALFORMAT0 = "###,###,##0";

        public const String DECIMALFORMAT1 = "###,###,##0.0";

        public const String DECIMALFORMAT2 = "###,###,##0.00";

        public const String DECIMALFORMAT3 = "###,###,##0.000";

        public const String DECIMALFORMAT4 = "###,###,##0.0000";

        public const String DECIMALFORMAT5 = "###,###,##0.00000";

        public const String DECIMALFORMAT6 = "###,###,##0.000000";

        public const String DATETIMEFORMAT1 = "dd-MM-yyyy HH:mm:ss";

        public const String DATETIMEFORMAT2 = "dd-MM-yyyy HH:mm:ss fff";

        /// <summary>
        /// The escaped slashes print a literal '/' rather than the culture's date separator, and
        /// 'hh' is a 12-hour clock with no AM/PM designator.
        /// </summary>
        public const String DATETIMEFORMAT3 = "MM\\/dd\\/yyyy hh:mm:ss";

        public const String DATETIMEFORMAT4 = "MM\\/dd\\/yyyy hh:mm:ss fff";

        public const String DATETIMEFORMAT5 = "dd\\/MM\\/yyyy ";

        public const String DATETIMEFORMAT6 = "yyyy-MM-dd";

        public const String DATETIMEFORMAT7 = "yyyy-MM-dd HH:mm:ss";

        public const String DATETIMEFORMAT8 = "HH:mm:ss";

        public const String DATETIMEFORMAT9 = "MM-dd HH:mm";

        public const String DATETIMEFORMAT10 = "yyyy-MM-dd HH:mm";

        public const String DATETIMEFORMAT11 = "HH:mm";

		public const String DATETIMEFORMAT12 = "yyyy.MM.dd";

		/// <summary>
		/// Grouped quantity with no decimals: 1234567.8 renders as "1,234,568".
		/// </summary>
		public const String PATTERN_QUANTITY = "#,###0";

        /// <summary>
        /// There are three sections: positive values, negative values in parentheses with no minus
        /// sign, and zero shown as "-". For example, -12.5 gives "$(12.50)".
        /// </summary>
        public const String PATTERN_PRICE = "$#,##0.00;$(#,##0.00);-";

        /// <summary>
        /// HYPHEN is what the formatting and percentage methods return for missing or unusable
        /// values.
        /// </summary>
        public const String HYPHEN = "-";
        public const String HYPHEN2 = "--";

        public const String NUMBER_COMMA = ",";
        public const String NUMBER_POINT = ".";

        /// <summary>
        /// The local part allows word characters and . % + -. It is followed by a domain ending in
        /// a label of at least two word characters, or by an IPv4-style address with or without
        /// square brackets, where each octet only needs one to three digits.
        /// </summary>
        public const String EMAIL_REGEX = @"^[\w.%+-]+@([\w.-]+\.\w{2,}|\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\]|[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3})$";

        /// <summary>
        /// Matches each single character that has at least two characters before it and an '@'
        /// somewhere after it; ReplaceEmail uses it to mask the local part.
        /// </summary>
        public const String REPLACE_EMAILE_REGEX = @"(?<=.{2}).(?=.*@)";

        #endregion

        #region Format String Method

        /// <summary>
        /// Percent-encodes every UTF-8 byte, letters and digits included, as two lowercase hex
        /// digits: "A b" becomes "%41%20%62", "é" becomes "%c3%a9", and the padding turns a newline
        /// into "%0a".
        /// </summary>
        public static String UrlEncode(String pValue)
        {
            StringBuilder temp = new StringBuilder();
            Byte[] bytes = UTF8Encoding.UTF8.GetBytes(pValue);
            for (Int32 i = 0; i < bytes.Length; i++)
            {
                temp.Append("%" + Convert.ToString(bytes[i], 16).PadLeft(2, '0'));
            }
            return temp.ToString();
        }

        // Convert from a Stream to a String
        public static String StreamToBase64String(Stream pValue)
        {
            // Reads from the stream's current position to its end; pValue itself is not closed
            // here.
            using (MemoryStream memory = new MemoryStream())
            {
                pValue.CopyTo(memory);
                Byte[] bytes = memory.ToArray();
                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Decodes the Base64 text into a new memory stream positioned at the start; text that is
        /// not valid Base64 makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public static Stream StringFromBase64Stream(String pValue)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Byte[] bytes = Convert.FromBase64String(pValue);
                return new MemoryStream(bytes);
            }
        }

        // Convert Stream to Byte
        public static byte[] StreamToByte(Stream pValue)
        {
            // Copies from the stream's current position to its end into a new array, leaving
            // pValue open.
            using (MemoryStream memory = new MemoryStream())
            {
                pValue.CopyTo(memory);
                return memory.ToArray();
            }
        }

        public static String ToDateTimeString(DateTime dateTime, string format)
        {
            return dateTime.ToString(format);
        }

        /// <summary>
        /// GMT time
        /// </summary>
        /// <param name="pFormat"></param>
        /// <returns></returns>
        public static String ToGMTString(String pFormat)
        {
            // Shifts UTC by a fixed eight hours before formatting, so the device zone and daylight
            // saving play no part; at 23:30 UTC the result is 07:30 on the next day.
            DateTime currentUtcTime = DateTime.UtcNow;
            DateTime timezoneTime = currentUtcTime.AddHours(8);

            return timezoneTime.ToString(pFormat);
        }

        public static String ToGMTFormat()
        {
            DateTime currentUtcTime = DateTime.UtcNow;
            DateTime timezoneTime = currentUtcTime;

            // The "r" pattern gives RFC 1123 text such as "Tue, 10 Mar 2015 08:00:00 GMT", and the
            // "zzz" offset is appended with its colon removed.
            return timezoneTime.ToString("r") + timezoneTime.ToString("zzz").Replace(":", "");
        }

        /// <summary>
        /// Parses RFC 1123 style text and converts it to local time; any failure, null input
        /// included, is swallowed and DateTime.MinValue is returned.
        /// </summary>
        public static DateTime GMT2Local(String pGmtStr)
        {
            DateTime localTime = DateTime.MinValue;

            try
            {
                String format = "";
                // A string with a numeric offset starting "+0" loses its "GMT" text and is parsed
                // with the zzz offset field; the next check then fires only when "GMT" is still
                // present, in any letter case.
                if (pGmtStr.IndexOf("+0") != -1)
                {
                    pGmtStr = pGmtStr.Replace("GMT", "");
                    format = "ddd, dd MMM yyyy HH':'mm':'ss zzz";
                }

                if (pGmtStr.ToUpper().IndexOf("GMT") != -1)
                {
                    format = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
                }

                // With a chosen pattern the text is parsed with the invariant culture and adjusted
                // to UTC before local conversion, so "Tue, 10 Mar 2015 08:00:00 GMT" becomes 16:00
                // on a device at UTC+8. Otherwise Convert.ToDateTime parses it with the current
                // culture.
                if (format != "")
                {
                    localTime = DateTime.ParseExact(pGmtStr,
                            format, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    localTime = localTime.ToLocalTime();
                }
                else
                {
                    localTime = Convert.ToDateTime(pGmtStr);
                }
            }
            catch { }

            return localTime;
        }
        public static DateTime TimeSpan2Date(String pTimeSpan)
        {
            Int64 longVal = 0;
            // Treats the text as milliseconds since 1 January 1970 UTC and returns local time.
            // Text that can't be parsed leaves 0, so the epoch itself comes back; "86400000" is 2
            // January 1970 00:00 UTC before the local conversion.
            Int64.TryParse(pTimeSpan, out longVal);

            DateTime dateTime = new DateTime(1970, 1, 1);
            dateTime = dateTime.AddMilliseconds(longVal);
            dateTime = dateTime.ToLocalTime();

            return dateTime;
        }
        public static String Date2TimeSpan(DateTime pDateTime)
        {
            // Converts the input to UTC and counts milliseconds from 1970-01-01, dropping any
            // fraction; this is the inverse of TimeSpan2Date.
            TimeSpan span = (pDateTime.ToUniversalTime().Subtract(DateTime.Parse("1970-01-01")));
            return ((Int64)span.TotalMilliseconds).ToString();
        }


        public static String GetUserAvatar(String pUrl)
        {
            // Appends the current millisecond count as a query string, so the URL text differs on
            // each call; null or empty URLs are returned unchanged.
            String date = Date2TimeSpan(DateTime.Now);
            if (!String.IsNullOrEmpty(pUrl))
            {
                pUrl += "?" + date;
            }

            return pUrl;
        }

        public static String FormatStockCode(String pStockCode, int pLength = 5)
        {
            if (string.IsNullOrEmpty(pStockCode))
            {
                return string.Empty;
            }

            // Left-pads with zeros to pLength, so "700" becomes "00700". A code already at or
            // above pLength makes lengthDif zero or negative, so the loop adds nothing.
            int lengthDif = pLength - pStockCode.Length;
            StringBuilder code = new StringBuilder();
            for (var i = 0; i < lengthDif; i++)
            {
                code.Append('0');
            }
            code.Append(pStockCode);
            return code.ToString();
        }

        private static CultureInfo GetCurLangCultureInfo()
        {
            // Every parse and format helper uses this fixed en-US culture, so ',' groups thousands
            // and '.' marks decimals whatever the device language. A new instance is created on
            // each call.
            return new CultureInfo("en-US");
        }

        public static String CurNumberBreakSign()
        {
            return NUMBER_COMMA;
        }

        public static String FormatPrice(Object price)
        {
            if (price == null
                    || !CheckFormatException(price))
            {
                return HYPHEN;
            }

            // Only a boxed decimal zero matches here. A double 0.0 is not equal to decimal.Zero,
            // so it reaches FormatObject and prints "0" instead of the hyphen.
            if (price.Equals(decimal.Zero))
            {
                return HYPHEN;
            }

            return FormatObject(price, Utility.DECIMALFORMAT3);
        }

        /*
	 * Returns string for price based on culture and adjustment
	 */
        public static String FormatPrice(Object price, int dpAdjustment)
        {
            if (price == null
                    || !CheckFormatException(price))
            {
                return HYPHEN;
            }

            // Builds "#,##0" plus one '0' per decimal place, so dpAdjustment 2 gives "#,##0.00"
            // and 1234.5 renders as "1,234.50". Zero or negative adjustment adds no decimal point,
            // and a zero price prints "0" rather than the hyphen.
            int adjustment = dpAdjustment;
            String format = "#,##0";
            if (adjustment > 0)
            {
                format += NUMBER_POINT;
            }

            for (int i = 0; i < adjustment; i++)
            {
                format += "0";
            }

            return FormatObject(price, format);
        }

        public static String FormatQty(Object quantity)
        {
            if (quantity == null
                    || !CheckFormatException(quantity))
            {
                return HYPHEN;
            }

            return FormatObject(quantity, PATTERN_QUANTITY);
        }

        /// <summary>
        /// Only double, decimal and strings that pass CheckFormatException are formatted; other
        /// types such as int or long fall through to the hyphen. A zero value returns "0" directly
        /// and skips the pattern, so DECIMALFORMAT3 never yields "0.000".
        /// </summary>
        public static String FormatObject(Object objValue, String strFormat = DECIMALFORMAT3)
        {
            CultureInfo CurLangCultureInfo = GetCurLangCultureInfo();
            if (objValue == null
                || !CheckFormatException(objValue))
            {
                return HYPHEN;
            }

            if (objValue is Double)
            {
                Double dValue = (Double)objValue;
                if (dValue == 0D)
                {
                    return "0";
                }
                return dValue.ToString(strFormat, CurLangCultureInfo);
            }
            if (objValue is decimal)
            {
                decimal decValue = (decimal)objValue;
                if (decValue == 0)
                {
                    return "0";
                }
                return decValue.ToString(strFormat, CurLangCultureInfo);
            }
            if (objValue is String)
            {
                try
                {
                    // Commas are stripped before parsing, so "1,234.5" is formatted as "1,234.500"
                    // with the default pattern.
                    Double dNumber = ParseDouble((String)objValue);
                    return dNumber == 0D ? "0" : dNumber.ToString(strFormat, CurLangCultureInfo);
                }
                catch (FormatException)
                {
                    return HYPHEN;
                }
            }
            return HYPHEN;
        }

        private static bool CheckFormatException(Object obj)
        {
            // Boxed double and decimal are accepted as they are and strings go through IsNumeric;
            // anything else, integer types included, is rejected.
            if (obj is Double || obj is Decimal)
            {
                return true;
            }
            else
            {
                if (obj is String)
                {
                    try
                    {
                        return IsNumeric((String)obj);
                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        public static Boolean IsNumeric(String strValue)
        {
            if (!IsNullStr(strValue))
            {
                try
                {
                    // The break sign is removed wherever it appears, and the value then counts as
                    // numeric unless ParseDouble returns NaN.
                    return !Double.IsNaN(ParseDouble(strValue.Replace(Utility.CurNumberBreakSign(), "")));
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public static Boolean IsNullStr(Object pStr)
        {
            return IsNullStr((pStr == null ? null : pStr.ToString()));
        }

        public static Boolean IsNullStr(String pStr)
        {
            if (String.IsNullOrEmpty(pStr))
            {
                return true;
            }

            // Empty text, whitespace-only text and the word "null" in any letter case all count as
            // null, because the text is trimmed before the comparison.
            String item = pStr.Trim();
            if (item.Length == 0 || item.ToLower().Equals("null"))
            {
                return true;
            }

            return false;
        }

        public static String ToBase16String(Byte[] bytes)
        {
            StringBuilder builder = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte is written in uppercase hex with no zero padding, so {0x0A, 0xFF}
                // gives "AFF"; ByteToHexString below pads to two lowercase digits and gives "0aff"
                // for the same bytes.
                builder.AppendFormat("{0:X}", bytes[i]);
            }
            return builder.ToString();
        }

        public static String ByteToHexString(Byte[] bytes)
        {
            StringBuilder builder = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
            {
                if ((bytes[i] & 0xff) < 16)
                {
                    builder.Append("0");
                }
                builder.Append(Convert.ToString(bytes[i] & 0xff, 16));
            }
            return builder.ToString();
        }

        public static Boolean IsBoolean(String strValue)
        {
            if (strValue == null)
            {
                strValue = String.Empty;
            }

            // A case-insensitive match against "TRUE", "Y" or "T" only, so null, "yes" or "1"
            // return false.
            return strValue.ToUpper().Equals("TRUE")
                    || strValue.ToUpper().Equals("Y")
                    || strValue.ToUpper().Equals("T");
        }

        public static Int32 ParseInt(Object pValue)
        {
            //null return 0
            if (pValue == null)
            {
                return 0;
            }

            Int32 retInt = 0;
            // Commas are removed and the text is parsed in integer style, so "1,234" gives 1234,
            // while "12.5" or text that overflows an Int32 leaves 0.
            String strNum = ReplaceNumComma(pValue.ToString());
            Int32.TryParse(strNum, System.Globalization.NumberStyles.Integer, GetCurLangCultureInfo(), out retInt);
            return retInt;
        }

        public static Double ParseDouble(Object pValue)
        {
            if (pValue == null)
            {
                return Double.NaN;
            }

            String strNum = ReplaceNumComma(pValue.ToString());
            // The NaN start value does not survive a failed parse, because TryParse sets its out
            // value to 0 on failure; NaN comes back only for null input or text that itself parses
            // as NaN.
            Double retDouble = Double.NaN;
            Double.TryParse(strNum, System.Globalization.NumberStyles.Float, GetCurLangCultureInfo(), out retDouble);
            return retDouble;
        }

        public static Decimal ParseBigDecimal(Object pValue)
        {
            return ParseBigDecimal((pValue == null ? null : pValue.ToString()));
        }

        public static Decimal ParseBigDecimal(String pValue)
        {
            return ParseBigDecimal(pValue, false);
        }

        public static Decimal ParseBigDecimal(String pValue, Boolean pShowException)
        {
            try
            {
                // A null pValue throws inside the try when Trim is called and, like any other
                // parse failure, gives zero.
                return decimal.Parse(ReplaceNumComma(pValue.Trim()), GetCurLangCultureInfo());
            }

            catch (Exception)
            {
                return (new Decimal(0));
            }
        }

        public static String ToPercentageString(Object pValue, int precision)
        {
            if (pValue == null)
            {
                return "";
            }

            // Null gives an empty string; unparsable text parses to zero and so formats as a zero
            // percentage.
            return ToPercentageString(ParseBigDecimal(pValue), precision);
        }

        public static String ToPercentageString(Decimal pValue, int precision)
        {
            String percentageStr = "";
            try
            {
                // Precision n builds "0." plus n zeros, while zero or negative precision uses
                // "0.0". The % in the format multiplies by 100, so 0.1234 with precision 2 gives
                // "12.34%". string.Format has no provider here, so the decimal separator follows
                // the current culture.
                int adjustment = precision;
                String format = "0";
                if (adjustment > 0)
                {
                    format += ".";
                }
                else
                {
                    format = "0.0";
                }

                for (int i = 0; i < adjustment; i++)
                {
                    format += "0";
                }

                percentageStr = string.Format("{0:" + format + "%}", pValue);
            }
            catch (Exception)
            {
            }

            return percentageStr;
        }

        public static String CalculatePercentageString(Object pDividend,
                                        Object pDivisor)
        {
            return CalculatePercentageString(pDividend, pDivisor, 2);
        }

        public static String CalculatePercentageString(Object pDividend,
                                        Object pDivisor, int precision)
        {
            String strPercentage;

            // ParseBigDecimal(null) resolves to zero; the dividend is only parsed once the divisor
            // is known to be non-zero.
            Decimal dividendBigDecimal = ParseBigDecimal(null);
            Decimal divisorBigDecimal = ParseBigDecimal(pDivisor);

            // A zero or unparsable divisor returns the hyphen. Otherwise 1 over 4 gives 0.25,
            // which formats as "25.00%" at the default precision of two, and a division that
            // overflows decimal is caught and also gives the hyphen.
            if (divisorBigDecimal.CompareTo(decimal.Zero) != 0)
            {
                dividendBigDecimal = ParseBigDecimal(pDividend);
                try
                {
                    strPercentage = Utility.ToPercentageString(decimal.Divide(dividendBigDecimal,
                            divisorBigDecimal), precision);
                }
                catch (Exception)
                {
                    strPercentage = HYPHEN;
                }
            }
            else
            {
                return HYPHEN;
            }

            return strPercentage;
        }

        public static string CalculatePercentageString(Object pValue,
                                        int precision)
        {
            // The value is already in percent units, so it is divided by 100 before the % format
            // multiplies it back: "12.5" with precision 2 gives "12.50%".
            return ToPercentageString(decimal.Divide(ParseBigDecimal(pValue), new Decimal(100)), precision);
        }

        public static String ReplaceNumComma(String pValue)
        {
            // Commas are removed only when one appears after the first character, so ",5" keeps
            // its leading comma. Null input throws here, so callers either check for null first or
            // catch the failure.
            if (pValue.IndexOf(CurNumberBreakSign()) > 0)
            {
                return pValue.Replace(CurNumberBreakSign(), "");
            }
            return pValue;
        }

        public static ImageSource FromByteArray(byte[] array)
        {
            // Each time the image source asks for data it gets a fresh stream over the same array,
            // starting at position zero.
            return new StreamImageSource { Stream = cancellationToken => Task.FromResult((Stream)new MemoryStream(array)) };
        }
        /// <summary>
        /// Each read builds a new one-hour span.
        /// </summary>
        public static TimeSpan CacheDuration { get { return TimeSpan.FromHours(1); } }


        /// <summary>
        /// 通过 ',' 分割字符串，判断str 是否存在数组中
        /// </summary>
        /// <returns></returns>
        /// <param name="pStr">P string.</param>
        /// <param name="pStrs">P strs.</param>
        public static Boolean CheckStrIsExistedInStrs(String pStr, String pStrs)
        {
            // Only pStr is trimmed and the list items are compared exactly as split, so "12,34"
            // contains "34" but "12, 34" does not.
            if (!String.IsNullOrEmpty(pStr)
                && !String.IsNullOrEmpty(pStrs))
            {
                String evaluateNo = pStr.Trim();

                List<string> arr = new List<string>(pStrs.Split(','));

                return arr.Contains(evaluateNo);
            }
            return false;
        }

        /// <summary>
        /// Removes the string from strs.
        /// </summary>
        /// <returns>The string from strs.</returns>
        /// <param name="pStr">String ret.</param>
        /// <param name="pStrs">P strs.</param>
        public static String RemoveStrFromStrs(String pStr, String pStrs)
        {
            if (!String.IsNullOrEmpty(pStr))
            {
                String evaluateNo = pStr.Trim();

                // pStrs must not be null on this path. Duplicates collapse before the match is
                // removed, so removing "2" from "1,2,2,3" gives "1,3", and an item that isn't
                // present still returns the deduplicated list.
                List<string> arr = new List<string>(pStrs.Split(','));
                arr = arr.Distinct().ToList();
                arr.Remove(evaluateNo);

                return String.Join(",", arr.ToArray());
            }
            return pStrs;
        }

        public static String AddStrToStrs(String pStr, String pStrs)
        {
            if (String.IsNullOrEmpty(pStr))
            {
                return pStrs;
            }

            if (String.IsNullOrEmpty(pStrs))
            {
                return pStr.Trim();
            }

            // There is no duplicate check: adding "2" to "1,2" gives "1,2,2".
            return pStrs + ',' + pStr.Trim();
        }

        /// <summary>
        /// Longs the time format.通过时间戳转化为日期格式字符串
        /// </summary>
        /// <returns>The time format.</returns>
        /// <param name="pCreateDate">P create date.</param>
        /// <param name="pForamt">P foramt.</param>
        public static String LongTimeFormat(String pCreateDate, String pForamt)
        {
            if (String.IsNullOrEmpty(pCreateDate))
            {
                return String.Empty;
            }

            // For example, "0" formatted with "yyyy-MM-dd" gives the epoch in local time, which is
            // 1969-12-31 in zones west of UTC.
            DateTime dateTime = TimeSpan2Date(pCreateDate);
            return dateTime.ToString(pForamt);
        }

        public static Boolean RegexEmail(String pEmail)
        {
            if (String.IsNullOrWhiteSpace(pEmail))
            {
                return false;
            }

            var regex = new Regex(EMAIL_REGEX);
            return regex.IsMatch(pEmail);
        }

        public static String ReplaceEmail(String pEmail)
        {
            if (String.IsNullOrWhiteSpace(pEmail))
            {
                return String.Empty;
            }

            var regex = new Regex(REPLACE_EMAILE_REGEX);
            return regex.Replace(pEmail, "*");
        }


        public static Int64 CurrentTimeMillis()
        {
            // Whole milliseconds elapsed since 1970-01-01 UTC, which is the same scale
            // TimeSpan2Date reads.
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        public static String ClearHtml(String pHtmlText)
        {
            String htmlText = String.Empty;
            if (!String.IsNullOrWhiteSpace(pHtmlText))
            {
                htmlText = pHtmlText;
                // Each pattern is case-insensitive and removes opening and closing tags but keeps
                // the text between them, so "<p>Hi <b>there</b></p>" becomes "Hi there". Numeric
                // character references such as "&#39;" are dropped rather than decoded.
                htmlText = RegexReplaceHtml("&#[^>]*;", "", htmlText);
                htmlText = RegexReplaceHtml("</?marquee[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?object[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?param[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?embed[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?table[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?tr[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?th[^>]*>", "", htmlText);
                // Patterns pin only the start of the tag name, so this one also removes <pre> and
                // <param>, and the "b" pattern below also removes <br> and <body>.
                htmlText = RegexReplaceHtml("</?p[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?a[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?img[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?tbody[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?li[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?span[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?div[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?th[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?td[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?script[^>]*>", "", htmlText);
                // These two patterns also act on plain text: "javascript:" is removed anywhere,
                // and the whole event match is cut, so "onmouseover" becomes "over".
                htmlText = RegexReplaceHtml("(javascript|jscript|vbscript|vbs):", "", htmlText);
                htmlText = RegexReplaceHtml("on(mouse|exit|error|click|key)", "", htmlText);
                htmlText = RegexReplaceHtml("<\\?xml[^>]*>", "", htmlText);
                // Removes namespaced tags such as <o:p> or </w:Sdt>.
                htmlText = RegexReplaceHtml("<\\/?[a-z]+:[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?font[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?b[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?u[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?i[^>]*>", "", htmlText);
                htmlText = RegexReplaceHtml("</?strong[^>]*>", "", htmlText);
            }
            return htmlText;
        }

        private static String RegexReplaceHtml(string pTagPattern, string pReplaceText, string pHtmlText)
        {
            // A new case-insensitive Regex is built on each call, and every match of the pattern
            // in the text is replaced.
            return new Regex(pTagPattern, RegexOptions.IgnoreCase).Replace(pHtmlText, pReplaceText);
        }

        #endregion
    }
}
