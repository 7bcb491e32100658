/*
 * Sends the login request with the session check off and, when the server reports success, seeds
 * the shared login and runtime state from the parsed response. The constructor fixes the path,
 * Build returns the request model's string, and Execute sends it in JSON mode. Extract fills a
 * LoginRespModel and stores it as the current user. It then updates the account-opening flag, the
 * broker trading configuration, the trading state and the trade products.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
    public class LoginService : AbsService
    {
        public LoginService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.mvCheckSession = false;
            this.ServiceActionName = "login";
            this.mvParameter = "v1/user/" + this.ServiceActionName;
        }

        /* Send:  */
        public override string Build()
        {
            return this.mvRequestModel.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            LoginRespModel resp = new LoginRespModel();

            this.ExtractBy(msg, ref resp);

            // Every state update below runs only on success; a failed login returns the parsed
            // response and leaves the current user and runtime data as they were.
            if (resp.ResponseStatus == ResponseStatus.Success)
            {
                LoginManager.GetInstance().CurrentUser = resp;

                // When BrokerInfo is null this block is skipped, so AccOpenIsAllow keeps whatever
                // value it had before.
                if (resp.BrokerInfo != null)
                {

                    AccountOpenStateEnum accountOpenStateEnum = LoginManager.GetInstance().AccOpenStateEnum(resp.BrokerInfo.SupportAccountOpening, resp.BrokerInfo.AccountState);
                    // Only the AccountOpen state enables account opening; every other state clears
                    // the flag.
                    if (accountOpenStateEnum == AccountOpenStateEnum.AccountOpen)
                        LoginManager.GetInstance().AccOpenIsAllow = true;
                    else
                        LoginManager.GetInstance().AccOpenIsAllow = false;

                    if (resp.BrokerInfo.BrokerConfig != null && resp.BrokerInfo.BrokerConfig.BrokerTradingInfo != null)
                    {
                        RuntimeData.GetInstance().UpdateTradeBrokerConfigDic(resp.BrokerInfo.BrokerConfig.BrokerTradingInfo);
                    }
                }

                // Both branches call UpdateTradingState, so the trading state is replaced on every
                // successful login, with null when the account or its state is missing.
                if (resp.SubTradingAcc != null && resp.SubTradingAcc.TradingState != null)
                {
                    RuntimeData.GetInstance().UpdateTradingState(resp.SubTradingAcc.TradingState);
                }
                else
                {
                    // 使用默认的交易状态
                    RuntimeData.GetInstance().UpdateTradingState(null);
                }

                // As with trading state, products are reset with null when any link of this chain
                // is missing rather than left as they were.
                if (resp.SubTradingAcc != null && resp.SubTradingAcc.AccountConfig != null && resp.SubTradingAcc.AccountConfig.TradeProducts != null)
                {
                    RuntimeData.GetInstance().UpdateTradeProductsDic(resp.SubTradingAcc.AccountConfig.TradeProducts);
                }
                else
                {
                    RuntimeData.GetInstance().UpdateTradeProductsDic(null);
                }
            }
            return resp;

        }

    }

}
