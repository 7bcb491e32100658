/*
 * Fetches every comment on one item. The constructor picks a message path or a content path from
 * the comment type, Build appends the request model's query, and Extract turns the Row field into
 * the comment list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    /// <summary>
    /// 瀏覽所有留言
    /// </summary>
    public class AllCommentService : AbsService
    {
        public AllCommentService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            // The request must be an AllCommentReqModel; any other type makes model null, and
            // reading CommentType then throws.
            AllCommentReqModel model = req as AllCommentReqModel;
            if (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS == model.CommentType)
            {
                mvParameter = "v1/message/" + model.Nid + "/comments";
            }
            else
            {
                mvParameter = "v1/content/" + model.Nid + "/comments";
            }
        }
        /// <summary>
        /// 瀏覽所有留言的URL
        /// </summary>
        public override string Build()
        {
            // Appends the query to the path and returns an empty body, so Send attaches no
            // content.
            mvParameter = mvParameter + ParameterConnector + mvRequestModel.ToString();

            return "";
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }

        public override AbsRespModel Extract(MessageArgs msg)
        { 
            AllCommentRespModel respModel = new AllCommentRespModel();
            this.ExtractBy<AllCommentRespModel>(msg, ref respModel);

            // A null Row gives an empty list.
            List<AllCommentModel> commentList = this.ParseToList<AllCommentModel>(respModel.Row);
            respModel.AllCommentList = commentList;
            return respModel;
        }
    }
}
