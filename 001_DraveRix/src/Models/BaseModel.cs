/*
 * Label ID and image file shared by menu entries; PageModel extends it.
 */
namespace DraveRix.Models
{
    /// <summary>
    /// 子選單基本模型
    /// </summary>
    public class BaseModel
    {
        public string LabelID { get; set; }
        public string ImageFile { get; set; }
    }
}
