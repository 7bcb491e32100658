using System.Collections.Generic;
using Newtonsoft.Json;
using DraveRix.ViewModels.Details;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Portfolio resp model.
    /// </summary>
    public class PortfoliosRespModel : AbsRespModel
    {
        /// <summary>
        /// Wraps the portfolio reply under the key "draverixPortfolioResp"; the lists and sum below
        /// have no JSON keys and are filled by client code.
        /// </summary>
        [JsonProperty("draverixPortfolioResp")]
        public WPortfolioRespModel DraverixPortfolioResp { get; set; }

        /// <summary>
        /// Portfolio is subscribe.
        /// </summary>
        [JsonProperty("subscribe")]
        public string PortfolioIsSubscribe { get; set; }

        /// <summary>
        /// Gets or sets the count of the subscribe.
        /// </summary>
        /// <value>The count of the subscribe.</value>
        [JsonProperty("fans_count")]
        public string SubscribeCount { get; set; }

        /// <summary>
        /// Kept as the raw "GPR" string from the server.
        /// </summary>
        [JsonProperty("GPR")]
        public string GPR { get; set; }

        /// <summary>
        /// list of portfolio items.
        /// </summary>
        public List<PortfolioInfoModel> InstrumentItems { get; set; }

        /// <summary>
        /// List of ChartItemModel.
        /// </summary>
        public List<DonutChartItemModel> IndustrialItems { get; set; }

        /// <summary>
        /// Folat P+L's sum.
        /// </summary>
        public double FolatPLSum { get; set; }

        /// <summary>
        /// Init Portfolios Resp Model.
        /// </summary>
        public PortfoliosRespModel()
        {
            // Tags the reply so handlers can pick the portfolio view.
            Name = ModelName.PortfoliosRespModel;
        }
    }
}
