/*
 * Switches the user's language at V1 + "lang/{UserID}/switch" by sending the request model's text,
 * then returns a LanguageRespModel.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;

namespace DraveRix.Services
{
    public class LanguageService : AbsService
    {
            
        public LanguageService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            LanguageReqModel model = req as LanguageReqModel;

            ServiceActionName = "switch";
            // For user "42" the path is V1 followed by "lang/42/switch". req must be a
            // LanguageReqModel, or reading UserID throws.
            mvParameter = V1 + "lang/" + model.UserID + "/" + ServiceActionName;
        }

        public override string Build()
        {
            return mvRequestModel.ToString();
        }


        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            LanguageRespModel model = new LanguageRespModel();

            ExtractBy<LanguageRespModel>(msg, ref model, "");
			// The language is taken from the request rather than the reply. The response therefore
			// carries the language that was asked for.
			model.Language = mvRequestModel.Language;
            return model;
        }
    }
}
