/*
 * Loads the bulletin list from "v1/bulletin" with no query and no body. Extract maps the reply
 * envelope and parses its Row field into bulletin entries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Runtime;
using DraveRix.Models.RespModel;
using DraveRix.Interface;
using Xamarin.Forms;
using DraveRix.Interface.Device;

namespace DraveRix.Services
{
    /// <summary>
    /// 流程公告「呼叫資訊以及轉換物件」
    /// </summary>
    public class BulletinsServices : AbsService
    {
        public BulletinsServices(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            ServiceActionName = "bulletin";
            mvParameter = V1 + this.ServiceActionName;
        }
        /// <summary>
        /// 流程公告的URL
        /// </summary>
        public override string Build()
        {
            // No query or body is added, so the request goes to the bare path set in the
            // constructor.
            return string.Empty;
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }
        /// <summary>
        /// 流程公告回傳值轉換成物件
        /// </summary>
        public override AbsRespModel Extract(MessageArgs msg)
        {
            BulletinsRespModel respModel = new BulletinsRespModel();
            // Row is filled by this step and then turned into the list below; a null Row gives an
            // empty list.
            this.ExtractBy<BulletinsRespModel>(msg, ref respModel);

            // 轉換成JsonArray
            List<BulletinInfoMode> bulletinList = this.ParseToList<BulletinInfoMode>(respModel.Row);
            respModel.BulletinList = bulletinList;
            return respModel;
        }
    }
}
