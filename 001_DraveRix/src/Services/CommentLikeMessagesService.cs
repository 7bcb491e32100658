/*
 * Fetches a customer's message list. The constructor fixes the path from LoginID, and Build
 * appends the request model as a query string with no body. Extract parses the rows into
 * MessagesList and records which message type was asked for.
 */
using System;
using System.Threading.Tasks;

using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
	public class CommentLikeMessagesService:AbsService
    {
        public CommentLikeMessagesService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            CommentLikeMessagesReqModel model = req as CommentLikeMessagesReqModel;

            ServiceActionName = "messages"; 
            mvParameter = V1 + "customer/" + model.LoginID + "/" + ServiceActionName;
        }

        public override string Build()
        {
            // Each call adds "?" plus the model text again, so calling Build twice leaves two
            // query parts. The empty return means there is no body text.
            mvParameter += "?" + mvRequestModel;
            return string.Empty;
        }

        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            CommentLikeMessagesRespModel model = new CommentLikeMessagesRespModel();

            ExtractBy<CommentLikeMessagesRespModel>(msg, ref model, "");

            var commentLikeMessagesModelList = this.ParseToList<CommentLikeMessagesModel>(model.Row);

            model.MessagesList = commentLikeMessagesModelList;

			// The requested MessageType string is mapped back to a ReqOrRespArgType. This lets the
			// response state which kind of message the list holds.
			CommentLikeMessagesReqModel reqModel = mvRequestModel as CommentLikeMessagesReqModel;
			model.CurrentType = StringEnums.GetEnum<ReqOrRespArgType> (reqModel.MessageType);

            return model;
        }
    }
}
