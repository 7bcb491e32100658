using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 添加文件，文件表单模型
    /// </summary>
    public class PostsFileModel
    {
        /// <summary>
        /// 字段名
        /// </summary>
        [JsonProperty("name")]
        public string FieldName { get; set; }

        /// <summary>
        /// 一组文件Base64字符串列表
        /// </summary>
        [JsonProperty("file")]
        public string FileBytes { get; set; }
    }
}
