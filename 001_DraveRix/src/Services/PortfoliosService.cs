/*
 * Fetches a customer's portfolio and turns it into two chart-ready lists: per-industry donut
 * segments, and per-instrument rows with colors and shares of net equity. Build puts the user ID
 * in the path and the request in the query string. Extract either copies the server error into the
 * response, or sums floating profit and loss, prepends a cash entry and runs the two helpers.
 * CreateIndustrialItems must run before AddColorRgbAndPercentValueForInstrumentItems, because it
 * fills the industrialColorRgbs field that the second helper reads for each instrument's color.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.Runtime;
using DraveRix.Utils;

namespace DraveRix.Services
{
    public class PortfoliosService : AbsService
    {
        /// <summary>
        /// Maps each industrial type key to the color assigned to it; rebuilt on every
        /// CreateIndustrialItems call and read by AddColorRgbAndPercentValueForInstrumentItems.
        /// </summary>
        private Dictionary<string, int[]> industrialColorRgbs;

        public PortfoliosService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.ServiceActionName = "portfolios";
            this.mvParameter = "v1/customer/{0}/" + this.ServiceActionName;

        }

        /* Send:  */
        public override string Build()
        {
            var reqObj = this.mvRequestModel as PortfoliosReqModel;
            this.mvParameter = String.Format(this.mvParameter, reqObj.UserID) + "?" +
                reqObj.ToString();
            // Returns no body; all parameters travel in the query string.
            return string.Empty;
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            PortfoliosRespModel resp = new PortfoliosRespModel();
            this.ExtractBy(msg, ref resp);

            WPortfolioRespModel portfolioResp = resp.DraverixPortfolioResp;

            // A present ErrorMessage turns the response into an error; when portfolioResp is null
            // neither branch runs and resp is returned as ExtractBy left it.
            if (portfolioResp != null && portfolioResp.ErrorMessage != null)
            {
                resp.Status = Enums.String.ResponseStatus.Error.GetStringValue();
                resp.Message = portfolioResp.ErrorMessage;
            }
            else if (portfolioResp != null)
            {
                var finalPortfolioList = this.ParseToList<PortfolioInfoModel>(portfolioResp.PortfolioListObj);
                double fsum = 0;
                foreach (var item in finalPortfolioList)
                {
                    // The sum runs before the cash entry is inserted, so only holdings contribute;
                    // for example FloatingPL values "120.5" and "-20" give FolatPLSum 100.5.
                    fsum += Utility.ParseDouble(item.FloatingPL);
                }
                resp.FolatPLSum = fsum;

                // Net equity is the denominator for every percentage below; at zero or less no
                // percentages are set.
                double netEquity = Utility.ParseDouble(portfolioResp.NetEquity);

                // 可提取余额 作为 行业占比图中的Cash项
                var cashItem = new PortfolioInfoModel
                {
                    InstrumentShortName = ThemeUtils.GetLabel("LabelCash"),
                    InstrumentID = "",
                    InstrumentChineseShortName = ThemeUtils.GetLabel("LabelCash"),
                    IndustrialType = "-1",
                    IndustrialDesc = ThemeUtils.GetLabel("LabelCash"),
                    Qty = "0",
                    MarketValue = portfolioResp.WithdrawableBalance,
                    TotalAverageCost = portfolioResp.WithdrawableBalance
                };
                // Inserted at index 0 so cash is the first key CreateIndustrialItems sees and
                // takes color index 0. Its type "-1" keeps it past the empty-type skip, and its
                // market value is the withdrawable balance.
                finalPortfolioList.Insert(0, cashItem);

                resp.IndustrialItems = CreateIndustrialItems(finalPortfolioList, netEquity);
                resp.InstrumentItems = AddColorRgbAndPercentValueForInstrumentItems(finalPortfolioList, netEquity);
            }

            return resp;

        }

        /// <summary>
        /// 依据组合行业占比  创建用于绘制圆环的数据模型
        /// </summary>
        private List<DonutChartItemModel> CreateIndustrialItems(List<PortfolioInfoModel> portfolioList, double netEquity)
        {
            // Reset on each call so colors from an earlier response do not carry into this one.
            this.industrialColorRgbs = new Dictionary<string, int[]>();
            List<DonutChartItemModel> resultList = new List<DonutChartItemModel>();
            Dictionary<string, DonutChartItemModel> keyIndustrialModel = new Dictionary<string, DonutChartItemModel>();

            int rgbIndex = 0;
            DonutChartItemModel model = null;
            foreach (PortfolioInfoModel item in portfolioList)
            {
                // Items with no industrial type get no segment; the instrument helper skips them
                // too, so they never need a color.
                if (string.IsNullOrEmpty(item.IndustrialType))
                    continue;

                string key = item.IndustrialType == null ? "" : item.IndustrialType;
                // Repeat types merge into one segment. Two items of type A with market values 300
                // and 200, and net equity 1000, end as Value "500" and PercentValue 0.5.
                if (keyIndustrialModel.TryGetValue(key, out model))
                {
                    // 市值 大于0可以叠加 （如bonds 和StocK 类型 市值是0）
                    double value = Utility.ParseDouble(item.MarketValue) > 0 ?
                        Utility.ParseDouble(model.Value) + Utility.ParseDouble(item.MarketValue)
                        : Utility.ParseDouble(model.Value);

                    // Value is kept as a string and parsed again on each merge.
                    model.Value = value.ToString();
                    if (netEquity > 0)
                    {
                        // Rounded to four decimals and stored as a fraction, not a percentage; 1/3
                        // becomes 0.3333.
                        model.PercentValue = (float)Math.Round(value / netEquity, 4);
                    }
                }
                else
                {
                    model = new DonutChartItemModel();
                    model.FieldCode = key;
                    model.FieldDesc = item.IndustrialDesc;
                    // 市值 大于0可以叠加 （如bonds 和StocK 类型 市值是0）
                    if (Utility.ParseDouble(item.MarketValue) > 0)
                    {
                        model.Value = item.MarketValue;
                        if (netEquity > 0)
                        {
                            model.PercentValue = (float)Math.Round(Utility.ParseDouble(item.MarketValue) / netEquity, 4);
                        }
                    }
                    else
                    {
                        // A zero or negative market value starts the segment at 0, and such values
                        // are never added on later merges either.
                        model.Value = "0";
                        model.PercentValue = 0;
                    }

                    // Colors are handed out in order of first appearance; once the index passes
                    // the palette size, every further type shares the color at index 1.
                    int[] rgb = rgbIndex < RuntimeData.GetInstance().GetColorRgbsCount() ?
                        RuntimeData.GetInstance().GetChartColorRgbByIndex(rgbIndex)
                        : RuntimeData.GetInstance().GetChartColorRgbByIndex(1);     // other
                    model.ColorRgb = rgb;
                    rgbIndex++;
                    // Each key is added once here, so every non-empty type in the list has an
                    // entry for the instrument helper's lookup.
                    this.industrialColorRgbs.Add(key, rgb);
                    keyIndustrialModel.Add(key, model);
                }
            }

            // Copies the merged segments into a plain list for the chart.
            foreach (var value in keyIndustrialModel.Values)
            {
                resultList.Add(value);
            }

            return resultList;
        }

        /// <summary>
        /// (由于服务端没有为 组合列表数据添加行业对应的图表色值)
        /// 根据行业给组合列表数据添加图表色值
        /// </summary>
        private List<PortfolioInfoModel> AddColorRgbAndPercentValueForInstrumentItems(List<PortfolioInfoModel> portfolioList, double netEquity)
        {
            // Items are updated in place and the same list is returned, cash entry included.
            for (int i = 0; i < portfolioList.Count; i++)
            {
                PortfolioInfoModel item = portfolioList[i];
                if (!string.IsNullOrEmpty(item.IndustrialType))
                {
                    // The lookup finds every non-empty type because CreateIndustrialItems was run
                    // on this same list first.
                    item.ColorRgb = this.industrialColorRgbs[item.IndustrialType];

                    if (netEquity > 0)
                    {
                        // Each instrument's share uses its own market value, not the merged
                        // segment total; 250 over net equity 1000 gives 0.25.
                        item.PercentValue = (float)Math.Round(Utility.ParseDouble(item.MarketValue) / netEquity, 4);

                    }

                }
            }
            return portfolioList;
        }
    }
}
