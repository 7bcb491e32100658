/*
 * Requests quotes from a separate quote server whose location comes from the company property
 * QuoteServiceLocation, with the request appended to a getQuote query. Extract deserializes the
 * whole message with Json.NET. It then sets status and message according to whether ErrorCode,
 * Status or neither is present.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;
using DraveRix.Theme;

namespace DraveRix.Services
{
    public class QuoteService : AbsService
    {
        public QuoteService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.mvCheckSession = false;
            // Routes this request to OTHERSERVER_LOCATION instead of the default server.
            this.mvCallOtherServer = true;
            this.OTHERSERVER_LOCATION = App.svInstance.GetCompanyProperty<string>("QuoteServiceLocation");

            this.ServiceActionName = "getQuote";
            this.mvParameter = this.ServiceActionName + "?_type=json";
        }

        /* Send:  */
        public override string Build()
        {
            var reqObj = this.mvRequestModel as QuoteReqModel;
            // Appended directly after "_type=json"; Build adds no separator of its own.
            this.mvParameter += reqObj.ToString();
            return "";
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            QuoteRespModel resp = new QuoteRespModel();

            // Parses the raw message directly rather than through ExtractBy, so fields map from
            // the top-level JSON.
            resp = JsonConvert.DeserializeObject<QuoteRespModel>(msg.Message);

            // An error code becomes the status, and the server's error text is copied to Message
            // before any replacement below.
            if (!string.IsNullOrEmpty(resp.ErrorCode))
            {
                resp.Status = resp.ErrorCode;
                resp.Message = resp.ErrorMessage;

                // For an invalid token only ErrorMessage gets the localized label. Message keeps
                // the server text, unless that text was empty, in which case the fallback below
                // copies the label in.
                if (resp.ResponseStatus == Enums.String.ResponseStatus.InvalidToken)
                {
                    resp.ErrorMessage = ThemeUtils.GetLabel("InvalidToken");
                }
            }
            else if (!string.IsNullOrEmpty(resp.Status))
            {
                // A set Status with no error code takes its error text from Result.
                resp.ErrorMessage = resp.Result.ToString();
            }
            else
            {
                resp.Status = Enums.String.ResponseStatus.Success.GetStringValue();
            }

            // Fills Message from ErrorMessage whenever the branches above left it empty.
            if (string.IsNullOrEmpty(resp.Message))
            {
                resp.Message = resp.ErrorMessage;
            }

            return resp;

        }
    }

}
