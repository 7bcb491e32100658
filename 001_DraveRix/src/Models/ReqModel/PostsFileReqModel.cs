/*
 * Attaches files to a node: ToString sends only "nid=" with NodeId, while the PostsFileModel
 * entries in PostsFiles, each pairing a field name with file data, are carried on the object and
 * not in the query text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 添加新的回复请求模型
    /// </summary>
    public class PostsFileReqModel : AbsReqModel
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        [JsonProperty("nid")]
        public string NodeId { get; set; }

        /// <summary>
        /// 文件表单
        /// </summary>
        public List<PostsFileModel> PostsFiles { get; set; }

        public PostsFileReqModel()
        {
            Name = ModelName.PostsFileReqModel;
        }

        public override string ToString()
        {
            return "nid=" + NodeId;
        }
    }
}
