/*
 * Loads a customer's feed at V1 + "customer/{LoginID}/feeds", passing the request model as a query
 * string. It parses array results into FriendFeedsList and echoes the request's community tab name
 * back in the response.
 */
using System;
using System.Threading.Tasks;

using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class FriendFeedService : AbsService
    {
        public FriendFeedService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            FriendFeedReqModel model = req as FriendFeedReqModel;

            ServiceActionName = "feeds";

            mvParameter = V1 + "customer/" + model.LoginID + "/"+ServiceActionName;
        }

        public override string Build()
        {
            
            // Appending means a second Build call would add another "?" part. The empty return
            // sends no body text.
            mvParameter += "?" + mvRequestModel;
            return string.Empty;
        }


        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            FriendFeedRespModel model = new FriendFeedRespModel();

            ExtractBy<FriendFeedRespModel>(msg, ref model, "");

            // Only an array result is parsed. Any other format leaves FriendFeedsList at its
            // default, so callers cannot assume it was set.
            if (model.ResultFormat == Enums.String.ResultFormat.Array)
            {
                model.FriendFeedsList = this.ParseToList<FriendFeedsModel>(model.Result);
            }

            FriendFeedReqModel friendFeedReqModel = mvRequestModel as FriendFeedReqModel;

            // A null, empty or whitespace tab name is not copied, so the response model keeps its
            // own value.
            if (!string.IsNullOrWhiteSpace(friendFeedReqModel.CommunityTabName))
            {
                model.CommunityTabName = friendFeedReqModel.CommunityTabName;
            }

            return model;
        }
    }
}
