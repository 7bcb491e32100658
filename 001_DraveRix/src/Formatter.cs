/*
 * Turns a numeric string into a short display amount. It uses Chinese large-number unit labels
 * when the current language is simplified or traditional Chinese, and K/M/B suffixes otherwise.
 * Thresholds are tested from largest to smallest, so the first one the value reaches picks the
 * divisor and unit.
 */
using DraveRix.Enums.Model;
using DraveRix.Theme;
using System;
namespace DraveRix
{
    public class Formatter
    {
        public Formatter()
        {
        }

        /// <summary>
        /// Null or empty input gives "-", while text that Convert.ToSingle cannot parse throws and
        /// is not caught here. Parsing and printing follow the current culture: "f" gives fixed
        /// decimals and "N" adds group separators. With two-decimal en-US settings, "25000" gives
        /// "25.00K" in English and "2.50" plus the LabelTenThousand text in Chinese. Values below
        /// 10000, negatives included, are printed unscaled.
        /// </summary>
        public static string FormattedUnit(string pValue)
        {
            if (string.IsNullOrEmpty(pValue))
                return "-";

            float value = (float)Convert.ToSingle(pValue);
            string result = "";

            Language currentLanguage = ThemeUtils.GetCurrentLanguage();

            // The Chinese branch divides by 100000000000 and appends LabelThousand then
            // LabelBillion using "N" formatting; other languages divide by 1000000000 and append
            // "B".
            if (value >= 100000000000.0f)
            {
                // >= 1000 億
                if (Language.zh_CN.Equals(currentLanguage) || Language.zh_TW.Equals(currentLanguage))
                {
                    value = value / 100000000000.0f;
                    result = System.Convert.ToSingle(value).ToString("N") + ThemeUtils.GetLabel("LabelThousand") + ThemeUtils.GetLabel("LabelBillion");
                }
                else
                {
                    value = value / 1000000000.0f;
                    result = System.Convert.ToSingle(value).ToString("N") + "B";
                }
            }
            else if (value >= 10000000000.0)
            {
                // >= 百億
                if (Language.zh_CN.Equals(currentLanguage) || Language.zh_TW.Equals(currentLanguage))
                {
                    value = value / 100000000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + ThemeUtils.GetLabel("LabelBillion");
                }
                else
                {
                    value = value / 1000000000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + "B";
                }
            }
            else if (value >= 100000000.0)
            {
                // >= 一億
                if (Language.zh_CN.Equals(currentLanguage) || Language.zh_TW.Equals(currentLanguage))
                {
                    value = value / 100000000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + ThemeUtils.GetLabel("LabelBillion");
                }
                else
                {
                    value = value / 1000000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + "M";
                }
            }
            else if (value >= 10000000.0)
            {
                // >= 一千萬
                if (Language.zh_CN.Equals(currentLanguage) || Language.zh_TW.Equals(currentLanguage))
                {
                    value = value / 10000000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + ThemeUtils.GetLabel("LabelTenMillion");
                }
                else
                {
                    value = value / 1000000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + "M";
                }
            }
            else if (value >= 1000000.0)
            {
                // >= 一百萬
                value = value / 1000000.0f;
                // This band appends the LabelMillion text for every language instead of switching
                // on Chinese as the other bands do.
                result = System.Convert.ToSingle(value).ToString("f") + ThemeUtils.GetLabel("LabelMillion");
            }
            else if (value >= 10000.0)
            {
                // >= 一萬
                if (Language.zh_CN.Equals(currentLanguage) || Language.zh_TW.Equals(currentLanguage))
                {
                    value = value / 10000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + ThemeUtils.GetLabel("LabelTenThousand");
                }
                else
                {
                    value = value / 1000.0f;
                    result = System.Convert.ToSingle(value).ToString("f") + "K";
                }

            }
            else
            {
                result = System.Convert.ToSingle(value).ToString("f");
            }

            return result;
        }
    }

}
