/*
 * Attaches files to a post node at "v1/file/{NodeId}/attach/node". Build serializes the file list
 * into the JSON text it returns, and Extract maps the reply plainly. Unlike the other services
 * here, Execute passes ParserMode.Json twice to DoSendRequest.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class PostsFileService : AbsService
	{
		public PostsFileService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = true;
			ServiceActionName = "file";

            // Direct cast, so a request of another type throws InvalidCastException here instead
            // of yielding null.
            PostsFileReqModel reqModel = (PostsFileReqModel)req;

			mvParameter = "v1/file/" + reqModel.NodeId + "/attach/node";
		}

		public override string Build()
		{
		    PostsFileReqModel reqModel = (PostsFileReqModel)mvRequestModel;
            var data = reqModel.PostsFiles;
            // A null list is sent as an empty JSON array "[]" rather than "null".
            if (null == reqModel.PostsFiles)
            {
                data = new List<PostsFileModel>();
            }
		    // Null properties on each PostsFileModel are left out of the JSON, and the output is
		    // indented.
		    JsonSerializerSettings settings = new JsonSerializerSettings
		    {
		        NullValueHandling = NullValueHandling.Ignore
            };
		    return JsonConvert.SerializeObject(data, Formatting.Indented, settings);
        }

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json, ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			PostsFileRespModel mvRespModel = new PostsFileRespModel();
			ExtractBy<PostsFileRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
