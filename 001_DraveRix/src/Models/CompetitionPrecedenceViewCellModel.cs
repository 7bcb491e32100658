using System.Collections.Generic;
namespace DraveRix.Models
{
    /// <summary>
    /// One ranking row. Rank and figures are already formatted strings for display.
    /// </summary>
    public class CompetitionPrecedenceViewCellModel
    {
        public CompetitionPrecedenceViewCellModel()
        {
        }

        /// <summary>
        /// 排行
        /// </summary>
        public string Precedence { get; set; }

        /// <summary>
        /// 頭像圖片
        /// </summary>
        public string IconImg { get; set; }

        /// <summary>
        /// 名稱
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 平均報酬
        /// </summary>
        public string ProfitPer { get; set; }

        /// <summary>
        /// 累積盈利
        /// </summary>
        public string GrossProfit { get; set; }

    }

    //放入ListView元件使用
    //如果一層放不下嵌套放入第二層
    public class ComPrecedencModel
    {
        public ComPrecedencModel() { }

        /// <summary>
        /// 年月 Ex:9 表示9月 其餘為10~12
        /// </summary>
        public string Month { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Precedence { get; set; }

        /// <summary>
        /// 頭像
        /// </summary>
        public string IconImg { get; set; }

        /// <summary>
        /// 獲利比
        /// </summary>
        public string ProfitPer { get; set; }

        /// <summary>
        /// 每月排行列表
        /// </summary>
        public List<CompetitionPrecedenceViewCellModel> CellModels { get; set; }

    }
}
