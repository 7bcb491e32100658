/*
 * Holds one competition's details as a reply model; Json.NET maps each snake_case key onto a
 * string or list property, and the constructor sets the inherited Name to this model's ModelName
 * entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One competition's details. Times are epoch milliseconds; the first trade product gives the
    /// market and currency.
    /// </summary>
    public class CompetitionInfoRespModel : AbsRespModel
    {
        [JsonProperty("poster")]
        public string Poster { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("trade_products")]
        public List<TradeProductsModel> TradeProducts { get; set; }

        /// <summary>
        /// The fund is kept as text as sent, so it must be parsed before any arithmetic.
        /// </summary>
        [JsonProperty("initial_fund")]
        public string InitialFund { get; set; }

        /// <summary>
        /// Both time windows stay as epoch-millisecond strings and are not converted here.
        /// </summary>
        [JsonProperty("registration_start_time")]
        public string RegistrationStartTime { get; set; }

        [JsonProperty("registration_end_time")]
        public string RegistrationEndTime { get; set; }

        [JsonProperty("activity_start_time")]
        public string ActivityStartTime { get; set; }

        [JsonProperty("activity_end_time")]
        public string ActivityEndTime { get; set; }

        public CompetitionInfoRespModel()
        {
            Name = ModelName.CompetitionInfoRespModel;
        }
    }
}
