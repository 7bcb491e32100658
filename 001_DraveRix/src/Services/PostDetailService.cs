/*
 * Loads one post's detail and its likes, with no session check. The constructor picks the path by
 * post type, and Build appends the request model as a query string. Extract parses PostDlikes into
 * PostDLikesList.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class PostDetailService : AbsService
	{
		public PostDetailService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			PostDetailReqModel reqModel = req as PostDetailReqModel;     

			// Trading-instruction posts go under "v1/message/" and every other CommentType under
			// "v1/content/", each followed by the Nid. For example, Nid 7 of another type gives
			// "v1/content/7".
			if (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS == reqModel.CommentType)
			{
				//帖子类型:交易指令
				mvParameter = "v1/message/" + reqModel.Nid;
			}
			else
			{
				mvParameter = "v1/content/" + reqModel.Nid;
			}
		}

		public override string Build()
		{

			mvParameter += "?" + mvRequestModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			PostDetailRespModel mvRespModel = new PostDetailRespModel();
            ExtractBy<PostDetailRespModel>(msg, ref mvRespModel);
			List<PostDLikesModel> data = ParseToList<PostDLikesModel>(mvRespModel.PostDlikes);
			mvRespModel.PostDLikesList = data;
			return mvRespModel;
		}
	}
}
