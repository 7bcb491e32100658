/*
 * Fetches bookmarks from "v1/flag" with the request model's query appended by Build. Extract maps
 * the reply envelope and builds the bookmark list only when the result is an array.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Common;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Runtime;
using DraveRix.Theme;

namespace DraveRix.Services
{
    /// <summary>
    /// 取得書籤
    /// </summary>
    public class BookMarkService : AbsService
    {
        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="req">Request物件</param>
        /// <param name="callback">RespCallback的回呼</param>
        public BookMarkService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            this.mvParameter = "v1/flag";
        }

        /// <summary>
        /// 把要發送給Server的URL準備好
        /// </summary>
        /// <returns>沒用</returns>
        public override string Build()
        {
            // The request model's ToString supplies the query text after "?".
            mvParameter = mvParameter + ParameterConnector + this.mvRequestModel.ToString();
            return string.Empty;
        }

        /// <summary>
        /// 執行書籤 Request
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
        /// <returns>書籤 Response 物件</returns>
        public override AbsRespModel Extract(MessageArgs msg)
        {
            BookMarkRespModel respModel = new BookMarkRespModel();
            // ExtractBy leaves an array result untouched, so the list is built from Result below.
            this.ExtractBy<BookMarkRespModel>(msg, ref respModel);

            // For any non-array result, BookMarksList keeps its default value.
            if (ResultFormat.Array == respModel.ResultFormat)
            {
                respModel.BookMarksList = ParseToList<BookMarkModel>(respModel.Result);
            }
            return respModel;
        }
    }
}
