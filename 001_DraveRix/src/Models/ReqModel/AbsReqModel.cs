/*
 * Base for the request models below. It holds the consumer ID and secret, a language code, the
 * model name, the parser mode, the HTTP verb and a private store of extra query parameters. Each
 * subclass sets Name in its constructor and usually overrides ToString to build its own query
 * text. AddParameters and GetParameters work separately from ToString and append further pairs.
 * The JsonProperty names set the keys Newtonsoft uses for these values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraveRix.Enums;

namespace DraveRix.Models.ReqModel
{
    public abstract class AbsReqModel
    {
        /// <summary>
        /// Backing field for Language. LanguageCode is only changed through the Language setter, so
        /// it stays null until Language is first assigned.
        /// </summary>
        private Enums.Model.Language mvLanguage;
        public ModelName Name { get; set; }
        public ParserMode Mode { get; set; }
        private Dictionary<string, string> paramValues = new Dictionary<string, string>();
        public RequstMode ReqMode { get; set; }
        public AbsReqModel()
        {
            Mode = ParserMode.Default;
            ReqMode = RequstMode.Get;
        }
        [JsonProperty("consumer_id")]
        public string ConsumerID { get; set; }
        [JsonProperty("consumer_secret")]
        public string ConsumerSecret { get; set; }
        [JsonProperty("language")]
        public string LanguageCode { get; private set; }
        public Enums.Model.Language Language
        {
            get { return mvLanguage; }
            set
            {
                mvLanguage = value;
                // A null language falls back to the code of en_US.
                LanguageCode = (null != mvLanguage) ? mvLanguage.Code : Enums.Model.Language.en_US.Code;
            }
        }

        public void AddParameters(string pKey, string pValue)
        {
            // A repeated key is ignored, so the first value given for a key wins.
            if (!paramValues.ContainsKey(pKey))
            {
                paramValues.Add(pKey, pValue);
            }
        }
        public string GetParameters()
        {
            string strResult = "";
            StringBuilder builder = new StringBuilder();
            if (paramValues.Count == 0)
            {
                return strResult;
            }
            // Every pair is followed by "&", so {a=1, b=2} gives "?a=1&b=2&". With no pairs the
            // method returns "".
            builder.Append("?");
            foreach (KeyValuePair<string, string> item in paramValues)
            {
                builder.Append(String.Format("{0}={1}&", item.Key, item.Value));
            }

            return builder.ToString();
        }
        public override string ToString()
        {
            return "[language=" + LanguageCode + "Name=" + Name.ToString() + ",Mode=" + Mode.ToString() + ",ReqMode=" + ReqMode.ToString() + "]";
        }
        public enum RequstMode
        {
            Post,
            Get,
            Put,
            Delete
        }
    }
}
