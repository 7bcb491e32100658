/*
 * Fetches the spread table for a client ID with the session check off. The rows found under
 * spreadTableResp are parsed into SpreadTableModel items and cached in runtime data when the
 * response is successful.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
    public class SpreadTableService : AbsService
    {
        public SpreadTableService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.mvCheckSession = false;

            this.ServiceActionName = "getSpreadTable";
            // The {0} slot is filled with the request's ClientID in Build, which also appends the
            // request as a query string.
            this.mvParameter = "router/instrument/{0}/" + this.ServiceActionName;
        }

        /* Send:  */
        public override string Build()
        {
            var reqObj = this.mvRequestModel as SpreadTableReqModel;
            this.mvParameter = String.Format(this.mvParameter, reqObj.ClientID) + "?" + reqObj.ToString();
            // Returns no body, since every parameter goes in the path and query.
            return string.Empty;
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            SpreadTableRespModel resp = new SpreadTableRespModel();
            this.ExtractBy(msg, ref resp, "spreadTableResp");

            // 服务端发送的是 一个key_array组成的数据（spreadOrder,spreadBreak,qtyMin,qtyMax,qtyCoef,spreadFixed）
            // 使用这些key 构建 list 数据（eg: spreadTableResp:[{spreadOrder:"",spreadBreak:"",......},{spreadOrder:"",spreadBreak:"",......}]）
            resp.SpreadTableList = this.ParseToList<SpreadTableModel>(resp.SpreadTableObj);

            // Rows are parsed whatever the status, but only a successful response reaches
            // SavePriceSpreadTable, so the cache is left alone when the response is an error.
            if (resp.ResponseStatus == ResponseStatus.Success)
            {// 获取点差模型 并缓存数据
                RuntimeData.GetInstance().SavePriceSpreadTable(resp.SpreadTableList);
            }

            return resp;
        }

    }
}
