using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Trading accoun resp model.
    /// </summary>
    public class TradingAccountRespModel : AbsRespModel
    {
        /// <summary>
        /// List of Account.
        /// </summary>
        public List<TradingAccountModel> AccountList { get; set; }

        /// <summary>
        /// Init Trading Account RespModel.
        /// </summary>
        public TradingAccountRespModel()
        {
            // AccountList has no JsonProperty, so it is filled by property name or by code outside
            // this class.
            Name = ModelName.TradingAccountRespModel;
        }
    }
}
