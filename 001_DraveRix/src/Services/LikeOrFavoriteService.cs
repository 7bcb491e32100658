/*
 * Toggles a like or favorite flag. The flag name from the request picks the URL path, and Build
 * returns the serialized request model. Extract tags the response with the enum that matches that
 * same name.
 */
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;
using System.Threading.Tasks;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
	public class LikeOrFavoriteService : AbsService
	{
		public LikeOrFavoriteService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			// req must be a LikeOrFavoriteReqModel; with any other type the cast yields null and
			// the next line throws. A name N gives "v1/flag/N/toggle".
			LikeOrFavoriteReqModel reqModel = req as LikeOrFavoriteReqModel;
			mvParameter = "v1/flag/" + reqModel.LikeOrFavoriteName + "/toggle";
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
			LikeOrFavoriteRespModel mvRespModel = new LikeOrFavoriteRespModel();
			ExtractBy<LikeOrFavoriteRespModel>(msg, ref mvRespModel);
			LikeOrFavoriteReqModel reqModel = mvRequestModel as LikeOrFavoriteReqModel;
			// Maps the request's flag name back to ReqOrRespArgType, so the caller can tell which
			// toggle this response answers.
			mvRespModel.LikeOrFavoriteType = StringEnums.GetEnum<ReqOrRespArgType>(reqModel.LikeOrFavoriteName);
			return mvRespModel;
		}
	}
}
