/*
 * Fetches one page of comment or like messages of a given type.
 */
using Newtonsoft.Json;
using System;
using DraveRix.Extensions;
using static DraveRix.Enums.String.ReqOrRespArgType;

namespace DraveRix.Models.ReqModel
{
    public class CommentLikeMessagesReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string LoginID { get; set; }
        [JsonProperty("type")]
        public string MessageType { get; set; }
        [JsonProperty("page")]
        public int Page { get; set; }
        [JsonProperty("size")]
        public int Size { get; set; }
        [JsonProperty("sub_id")]
        public string SubID { get; set; }

        public CommentLikeMessagesReqModel()
        {
            Name = ModelName.CommentLikeMessagesReqModel;
        }
        public override string ToString()
        {
            // MessageType is compared as text with the string values of two enum members. Equals
            // is called on the enum's string rather than on MessageType, so a null MessageType
            // simply matches neither.
            if (TRADING_BS_INSTRUCTIONS.GetStringValue().Equals(MessageType) || FILLED_INSTRUCTIONS.GetStringValue().Equals(MessageType))
            {
                // For those two types sub_id is appended, giving for example
                // "type=T&page=1&size=10&sub_id=S". Otherwise sub_id is left out.
                return "type=" + MessageType + "&page=" + Page + "&size=" + Size + "&sub_id=" + SubID;
            }
            else 
            {
                return "type=" + MessageType + "&page=" + Page + "&size=" + Size;
            }
        }
    }
}
