/*
 * Extends the order reply with the order group ID and order ID of a modified order, and tags
 * itself with its model name.
 */
using Newtonsoft.Json;
namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Modify order resp model.
    /// </summary>
    public class ModifyOrderRespModel : OrderRespModel
    {
        [JsonProperty("orderGroupID")]
        public string OrderGroupID { get; set; }

        [JsonProperty("orderID")]
        public string OrderID { get; set; }

        public ModifyOrderRespModel()
        {
            Name = ModelName.ModifyOrderRespModel;
        }
    }
}
