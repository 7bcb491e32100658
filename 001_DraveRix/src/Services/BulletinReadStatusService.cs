/*
 * Reports a reaction or read status for one bulletin. The path holds a "{0}" placeholder that
 * Build replaces with the bulletin id, and Build also returns the request model's text as the
 * body.
 */
using System;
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
    public class BulletinReadStatusService : AbsService
    {
        public BulletinReadStatusService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {   
            // The placeholder is part of the action name, so the path is "v1/bulletin/{0}/react"
            // until Build formats it.
            this.ServiceActionName = "bulletin/{0}/react";
            this.mvCheckSession = true;
            mvParameter = V1 + this.ServiceActionName;
        }

        public override string Build()
        {
            BulletinReadStatusReqModel model = this.mvRequestModel as BulletinReadStatusReqModel;
            // With BulletinID 12, the path becomes "v1/bulletin/12/react".
            this.mvParameter = string.Format(mvParameter, model.BulletinID);
            // Sent as form content unless ReqMode maps to GET.
            return this.mvRequestModel.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            BulletinReadStatusRespModel respModel = new BulletinReadStatusRespModel();
            this.ExtractBy<BulletinReadStatusRespModel>(msg, ref respModel);

            return respModel;
        }
    }
}
