/*
 * Carries a market reply's chart data together with the period type it was built for.
 */
using DraveRix.Enums.String;

namespace DraveRix.Models.RespModel
{
    public class QuoteChartRespModel : MarketRespModel
    {   
        public ReqOrRespArgType CurPeriodType;

        public string ChartData;

        public QuoteChartRespModel()
        {
            Name = ModelName.QuoteChartRespModel;
        }
    }
}
