/*
 * Lists a customer's posts. The path comes from LoginID in the constructor, Build appends the
 * request model as a query string, and Extract parses the returned rows into CustomerPostsList.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class CustomerPostsService : AbsService
    {
        public CustomerPostsService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            CustomerPostsReqModel model = req as CustomerPostsReqModel;

            ServiceActionName = "posts";

			mvParameter = V1 + "customer/" + model.LoginID + "/"+ServiceActionName;
		}

		public override string Build(){
            // This line appends rather than assigns, so each Build call adds another "?" part.
            // Build must therefore run once per instance. The empty return sends no body text.
            mvParameter += "?" + mvRequestModel;
			return string.Empty;
        }
			

		public async override Task<AbsRespModel> Execute() {
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg){
            CustomerPostsRespModel model = new CustomerPostsRespModel();

			ExtractBy<CustomerPostsRespModel>(msg,ref model,"");

            List<CustomerPostsModel> postsModelList = this.ParseToList<CustomerPostsModel>(model.Row);

            model.CustomerPostsList = postsModelList;

			return model;
		}
    }
}
