/*
 * Posts a reply to a comment at "v1/comment/{Cid}/reply", and Build returns the serialized request
 * model. When the reply succeeds, Extract replaces the server's message with a localized success
 * label.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class ReplyForCommentService : AbsService
	{
		public ReplyForCommentService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			ReplyForCommentReqModel reqModel = req as ReplyForCommentReqModel;
			mvParameter = "v1/comment/" + reqModel.Cid + "/reply";
		}

		public override string Build()
		{
			return mvRequestModel.ToString();
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			ReplyForCommentRespModel mvRespModel = new ReplyForCommentRespModel();
			ExtractBy<ReplyForCommentRespModel>(msg, ref mvRespModel);
            // On failure, the server's Message is left as it came.
            if (mvRespModel.IsSuccess)
            {
                mvRespModel.Message = Theme.ThemeUtils.GetLabel("LabelSuccess");
            }
			return mvRespModel;
		}
	}
}
