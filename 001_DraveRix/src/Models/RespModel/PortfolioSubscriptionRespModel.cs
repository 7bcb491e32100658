using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// The portfolios the user subscribes to. They are an array result, parsed by the service
    /// into SubscriptionList.
    /// </summary>
    public class PortfolioSubscriptionRespModel : AbsRespModel
    {
        public List<PortfolioSubscriptionModel> SubscriptionList { get; set; }

        public PortfolioSubscriptionRespModel()
        {
            Name = ModelName.PortfolioSubscriptionRespModel;
        }
    }
}
