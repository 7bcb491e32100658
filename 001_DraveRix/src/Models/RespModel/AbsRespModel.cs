/*
 * Base for server responses. Json.NET fills the id, code, status and result keys, and each
 * subclass stamps its ModelName in its constructor. Computed properties turn the status and code
 * strings into enums, and IsSuccess builds on ResponseStatus, which overrides Status when Message
 * carries one particular error code.
 */
using System;
using Newtonsoft.Json;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Response 基底類別
    /// </summary>
    public class AbsRespModel
    {
        [JsonProperty("result")]
        public object Result;

        public ModelName Name { get; set; }
        public ParserMode Mode { get; set; }

        public String Message { get; set; }
        public String ErrorCode { get; set; }
        public String ErrorMessage { get; set; }

        [JsonProperty("id")]
        public String ID { get; set; }

        [JsonProperty("code")]
        public String Code { get; set; }

        [JsonProperty("status")]
        public String Status { get; set; }

        /// <summary>
        /// 回應狀態
        /// </summary>
        public ResponseStatus ResponseStatus
        {
            get
            {
                if (!String.IsNullOrEmpty(Message))
                {
                    // Keeps only the text between the last "(" and the ")" after it. For example,
                    // "failed (x) (0031001)" gives "0031001", while a message without parentheses
                    // comes back unchanged.
                    var error = System.Text.RegularExpressions.Regex.Replace(Message, @"(.*\()(.*)(\).*)", "$2");
                    if ("0031001".Equals(error))
                    {
                        // Side effect: Status itself is rewritten, so later reads of Status match
                        // the returned value.
                        Status = ResponseStatus.InvalidSession.GetStringValue();
                        return ResponseStatus.InvalidSession;
                    }
                }
                return StringEnums.GetEnum<ResponseStatus>(Status);
            }
        }

        /// <summary>
        /// 回應格式
        /// </summary>
        public ResultFormat ResultFormat
        {
            get
            {
                // A null code falls back to Object without reaching the enum lookup.
                return Code == null ? ResultFormat.Object : StringEnums.GetEnum<ResultFormat>(Code);
            }
        }

        /// <summary>
        /// 是否回應成功
        /// </summary>
        public Boolean IsSuccess
        {
            get
            {
                return ResponseStatus == ResponseStatus.Success;
            }
        }
    }
}
