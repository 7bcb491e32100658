/*
 * Loads advertisement banners without requiring a login. The path "v1/advertisement" is set at
 * construction, Build appends the request model's query to it, and Extract turns the reply's Row
 * field into the banner list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Common;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Services
{
    /// <summary>
    /// Banner業務流程
    /// </summary>
    public class BannerService : AbsService
    {
        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="req">Request物件</param>
        /// <param name="callback">RespCallback的回呼</param>
        public BannerService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            this.ServiceActionName = "advertisement";
            // 廣告不用檢查Session
            this.mvCheckSession = false;
            // ServiceActionName is reused as the path segment, giving "v1/advertisement".
            this.mvParameter = V1 + this.ServiceActionName;
        }

        /// <summary>
        /// 把要發送給Server的URL準備好
        /// </summary>
        /// <returns>沒用</returns>
        public override string Build()
        {
            BannerReqModel model = this.mvRequestModel as BannerReqModel;
            // For example, "v1/advertisement" becomes "v1/advertisement?" followed by the request
            // model's query; the request must be a BannerReqModel, or model is null and this line
            // throws.
            mvParameter = mvParameter + ParameterConnector + model.ToString();
            return string.Empty;
        }

        /// <summary>
        /// 執行Banner Request
        /// </summary>
        /// <returns>共用的回傳值，根據ParserMode</returns>
        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }

        /// <summary>
        /// 將回應傳的結果轉換為RespModel
        /// </summary>
        /// <param name="msg">Server回傳的Json或XML格式的字串與當初設定的ParserMode</param>
        /// <returns>Banner Response 物件</returns>
        public override AbsRespModel Extract(MessageArgs msg)
        {
            BannerRespModel respModel = new BannerRespModel();
            this.ExtractBy<BannerRespModel>(msg, ref respModel);
            // Row is parsed the same way for every reply; a null Row gives an empty list.
            List<BannerModel> bannerList = ParseToList<BannerModel>(respModel.Row);
            respModel.BannerList = bannerList;
            return respModel;
        } 
    }
}
