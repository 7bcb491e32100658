/*
 * Describes an order amendment: the client account, the order group to change, and the new price
 * and quantity, all kept as strings. ToString writes all four in a fixed order, with keys matching
 * their JsonProperty names.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 改单接口模型
    /// </summary>
    public class ModifyOrderReqModel : AbsReqModel
    {
        /// <summary>
        /// 经纪商的个人账户/ID
        /// </summary>
        [JsonProperty("client_id")]
        public string ClientID { get; set; }

        /// <summary>
        /// 改单组合串
        /// </summary>
        [JsonProperty("orderGroupID")]
        public string OrderGroupID { get; set; }

        /// <summary>
        /// 新的委托价格
        /// </summary>
        [JsonProperty("newPrice")]
        public string NewPrice { get; set; }

        /// <summary>
        /// 新的委托数量
        /// </summary>
        [JsonProperty("newQuantity")]
        public string NewQuantity { get; set; }

        public ModifyOrderReqModel()
        {
            Name = ModelName.ModifyOrderReqModel;
        }

        public override string ToString()
        {
            // Price and quantity pass through unformatted, e.g. NewPrice "1.25" and NewQuantity
            // "1000" yield "...&newPrice=1.25&newQuantity=1000".
            return "client_id=" + ClientID + "&orderGroupID=" + OrderGroupID + "&newPrice=" + NewPrice + "&newQuantity=" + NewQuantity;
        }
    }
}
