using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Broker list reply. The brokers are an array result, parsed by the service into BrokerList.
    /// </summary>
    public class BrokersRespModel : AbsRespModel
    {
        public List<BrokerRespModel> BrokerList { get; set; }

        public BrokersRespModel()
        {
            Name = ModelName.BrokersRespModel;
        }
    }
}
