// Stand-in for the DraveRix app's back-end: brokers, binding a broker account by QR token,
// deposit and withdrawal requests, and the version file of the update check.
using System.Text.Json.Nodes;

namespace TradingServer
{
    public static class BrokerHandlers
    {
        public static object Brokers(Req pReq)
        {
            return Api.List(Store.Data.Brokers.Select(b =>
            {
                pReq.User.Brokers.TryGetValue(b.Id, out BrokerLink lvLink);
                return new
                {
                    id = b.Id,
                    name = b.Name,
                    logo = pReq.FileUrl(b.Logo),
                    client_id = lvLink?.ClientId ?? "",
                    support_account_opening = b.SupportAccountOpening,
                    account_state = lvLink?.AccountState ?? ""
                };
            }));
        }

        public static object Config(Req pReq)
        {
            Broker lvBroker = Store.Data.Brokers.FirstOrDefault(b => b.Id == pReq.Seg[2]);
            if (lvBroker == null)
            {
                return Api.Error("Broker not found.");
            }
            return Api.Ok(new { isSuccess = "Y", order_types = lvBroker.OrderTypes.Values.SelectMany(t => t).Distinct(), multiple_markets = lvBroker.MultipleMarkets });
        }

        /// <summary>
        /// POST v1/customer/{uid}/bind, form token=(scanned QR text). A known, unused token links
        /// the user to that broker's real (R) account; a used one answers Warning (ST201).
        /// </summary>
        public static object Bind(Req pReq)
        {
            BindToken lvToken = Store.Data.BindTokens.FirstOrDefault(t => t.Token == pReq.F("token").Trim());
            if (lvToken == null)
            {
                return Api.Error("This QR code is not a valid account binding code.");
            }
            if (lvToken.UsedBy != null)
            {
                return new Envelope("3", "ST201", "This account is already bound to a DraveRix user.");
            }
            lvToken.UsedBy = pReq.User.Id;
            SubAccount lvAccount = Store.AddAccount(pReq.User, "R", lvToken.DisplayName, 0, lvToken.ClientId);
            lvAccount.BrokerId = lvToken.BrokerId;
            pReq.User.Brokers[lvToken.BrokerId] = new BrokerLink { ClientId = lvToken.ClientId, AccountState = "Ready" };
            return Api.Text("Account " + lvToken.ClientId + " is now bound.");
        }

        /// <summary>GET v1/fund/context/enquiry?id=(clientID)&amp;type=D|W: the broker's receiving bank for the remittance.</summary>
        public static object FundEnquiry(Req pReq)
        {
            SubAccount lvAccount = pReq.User.Accounts.FirstOrDefault(a => a.ClientId == pReq.Q("id")) ?? pReq.Account;
            Broker lvBroker = Store.Data.Brokers.FirstOrDefault(b => b.Id == lvAccount.BrokerId) ?? Store.Data.Brokers.First();
            return Api.Ok(new { client_id = lvAccount.ClientId, client_name = pReq.User.Nick, bank_info = lvBroker.Bank });
        }

        /// <summary>POST v1/fund/transfer: the deposit or withdrawal request is recorded (and printed) for the back office.</summary>
        public static object Transfer(Req pReq)
        {
            string lvType = pReq.F("type");
            if ((lvType != "D" && lvType != "W") || !decimal.TryParse(pReq.F("amount").Replace(",", ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal lvAmount) || lvAmount <= 0)
            {
                return Api.Error("Please enter a valid amount.");
            }
            var lvRequest = new Dictionary<string, string>(pReq.Form) { ["user"] = pReq.User.Id, ["datetime"] = Store.Now().ToString() };
            Store.Transfers.Add(lvRequest);
            Console.WriteLine("TRANSFER " + Api.Serialize(lvRequest));
            return Api.Text((lvType == "D" ? "Your deposit" : "Your withdrawal") + " request of " + pReq.F("currency") + " " + Api.Money(lvAmount) + " has been received.");
        }

        /// <summary>
        /// GET /release/version.js for the update check: {"productions":[VersionModel...]} with
        /// the APK url made absolute on this server.
        /// </summary>
        public static object Version(Req pReq)
        {
            var lvVersion = (JsonObject)Store.Data.Version.DeepClone();
            string lvUrl = (string)lvVersion["url"] ?? "";
            if (!lvUrl.Contains("://"))
            {
                lvVersion["url"] = pReq.BaseUrl + "/" + lvUrl;
            }
            return new { productions = new[] { lvVersion } };
        }
    }
}
