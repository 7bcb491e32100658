/*
 * Request to update a user's profile. ToString joins the fields into one query string.
 */
using System;
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class AmendUserReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string UserID { get; set; }
        [JsonProperty("avatar")]
        public string Avatar { get; set; }
        [JsonProperty("nick")]
        public string NickName { get; set; }
        [JsonProperty("desc")]
        public string Desc { get; set; }
        [JsonProperty("birth")]
        public string Birth { get; set; }
        [JsonProperty("gender")]
        public string Gender { get; set; }
        [JsonProperty("region")]
        public int Region { get; set; }

        public AmendUserReqModel()
        {
            Name = ModelName.AmendUserReqModel;
        }
        public override string ToString()
        {
            // Only nick and desc go through EscapeValue; the other values are appended as they
            // are. Region is an int, so an unset region renders as "region=0".
            var amendStr = "id=" + UserID + "&nick=" + EscapeValue(NickName) + "&desc=" + EscapeValue(Desc) + "&birth=" + Birth + "&gender=" + Gender + "&region=" + Region;
            // Avatar is added only when it is non-empty, so the key is left out rather than sent
            // blank.
            if (!string.IsNullOrEmpty(Avatar)) { amendStr = amendStr + "&avatar=" + Avatar; }
            return amendStr;
        }

        private static string EscapeValue(string value)
        {
            // Null becomes an empty value. Anything else is percent-encoded, so "A B" becomes
            // "A%20B".
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
