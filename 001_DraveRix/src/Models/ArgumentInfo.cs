/*
 * Carries page-navigation arguments: the page to return to, the target page, an argument type and
 * up to three untyped values. PageModel holds one in its ArgumentInfos property.
 */
using System;

namespace DraveRix.Models
{
    public class ArgumentInfo
    {
        /// <summary>
        /// 頁面跳轉前原始頁面編號(回傳用)
        /// </summary>
        public String OrgPageCode { get; set; }
        /// <summary>
        /// 頁面編號
        /// </summary>
        public String PageCode { get; set; }
        /// <summary>
        /// 參數類型
        /// </summary>
        public String ArgumentType { get; set; }
        /// <summary>
        /// 參數值
        /// </summary>
        public object ArgumentValue { get; set; }
        /// <summary>
        /// 參數值 2
        /// </summary>
        public object ArgumentValue2 { get; set; }
        /// <summary>
        /// 參數值 3
        /// </summary>
        public object ArgumentValue3 { get; set; }

        /// <summary>
        /// Leaves every member null; callers assign whatever they need afterwards.
        /// </summary>
        public ArgumentInfo()
        {
        }

        /// <summary>
        /// Sets only the first value. The type, both page codes and the other two values stay null.
        /// </summary>
        public ArgumentInfo(object pArgumentValue)
        {
            ArgumentValue = pArgumentValue;
        }

        /// <summary>
        /// The second and third values and both page codes still have to be assigned after
        /// construction.
        /// </summary>
        public ArgumentInfo(String pArgumentType, object pArgumentValue)
        {
            ArgumentType = pArgumentType;
            ArgumentValue = pArgumentValue;
        }
    }
}
