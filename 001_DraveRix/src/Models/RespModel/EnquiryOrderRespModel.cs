using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Order enquiry reply, read from "queryOrderInfoResp". OrderInfoList is filled from
    /// orderInfoObj by the service.
    /// </summary>
    public class EnquiryOrderRespModel : OrderRespModel
    {
        [JsonProperty("orderInfoList")]
        public object orderInfoObj;

        public List<OrderInfoModel> OrderInfoList { get; set; }

        public EnquiryOrderRespModel()
        {
            Name = ModelName.EnquiryOrderRespModel;
        }
    }
}
