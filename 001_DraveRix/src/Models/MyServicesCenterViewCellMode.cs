namespace DraveRix.Models
{
    /// <summary>
    /// 我的服務中心ViewCell
    /// </summary>
    public class MyServicesCenterViewCellMode
    {
        /// <summary>
        /// 服務項目
        /// </summary>
        public string ContentLabel { get; set; }

        /// <summary>
        /// 箭頭圖片
        /// </summary>
        public string ArrowImage { get; set; }

        /// <summary>
        /// 服務項目圖片
        /// </summary>
        public string IconImage { get; set; }

        /// <summary>
        /// 業務名稱(用來做判斷)
        /// </summary>
        public string BusinessName { get; set; }
    }
}
