/*
 * Describes one navigable page. On top of BaseModel's label and image, it adds a code, class name,
 * arguments, login and enable flags, an icon and a mode string.
 */
namespace DraveRix.Models
{
    public class PageModel : BaseModel
    {
        public string Code { get; set; }
        public string ClassName { get; set; }

        /// <summary>
        /// 頁面參數資訊
        /// </summary>
        public ArgumentInfo ArgumentInfos { get; set; }

        public bool IsLoginrequire { get; set; }
        public bool Enable { get; set; }
        /// <summary>
        /// APP選單用圖
        /// </summary>
        public string Icon { get; set; }

        public string Mode { get; set; }
    }
}
