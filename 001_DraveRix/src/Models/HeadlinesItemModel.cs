namespace DraveRix.Models
{
    /// <summary>
    /// One headline entry. The update time is kept as display text.
    /// </summary>
    public class HeadlinesItemModel
    {
        /// <summary>
        /// 頭條內容
        /// </summary>
        public string Contents { get; set; }
 
        /// <summary>
        /// 更新時間
        /// </summary>
        public string Updatetime { get; set; }

        /// <summary>
        /// 新聞區分
        /// </summary>
        public string IconImage { get; set; }

    }
}
