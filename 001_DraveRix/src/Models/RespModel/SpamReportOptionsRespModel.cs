using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Spam report options resp model.
    /// </summary>
    public class SpamReportOptionsRespModel : AbsRespModel
    {
        /// <summary>
        /// List of SpamReportOption.
        /// </summary>
        public List<SpamReportOptionsModel> SpamReportOptionList { get; set; }

        /// <summary>
        /// Init Spam Report OptionsResp Model.
        /// </summary>
	    public SpamReportOptionsRespModel()
        {
            // The option list has no JsonProperty, so it must be filled by code outside this
            // class.
            Name = ModelName.SpamReportOptionsRespModel;
        }

    }
}
