/*
 * Posts a comment on an item and sends the request model's text as the body. The path depends on
 * the comment type, and on success the reply message becomes the localized success label.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class CommentForPostService : AbsService
    {

        public CommentForPostService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {

            CommentForPostReqModel model = req as CommentForPostReqModel;

            // Only TRADING_BS_INSTRUCTIONS comments go to the entity path. Every other type goes
            // to the content path, so Nid "15" gives V1 + "content/15/comment".
            if (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS == model.CommentType)
            {
                mvParameter = V1 + "entity/" + model.Nid + "/comment";
            }
            else
            {
                
                mvParameter = V1 + "content/" + model.Nid + "/comment";
            }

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
            CommentForPostRespModel model = new CommentForPostRespModel();

            ExtractBy<CommentForPostRespModel>(msg, ref model, "");
            // Any server message is overwritten on success, so callers see the same label whatever
            // the server said.
            if (model.ResponseStatus == ResponseStatus.Success)
            {
                model.Message = Theme.ThemeUtils.GetLabel(TagName.LABEL_SUCCESS);
            }

            return model;
        }
    }
}
