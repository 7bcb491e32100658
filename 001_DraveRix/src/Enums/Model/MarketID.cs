/*
 * Closed set of markets, each holding its market code (also used as its Name) and a currency code.
 * Helpers turn a market or currency into theme resource keys for labels and icons. Instances are
 * fixed static fields, _values lists them in ordinal order, and ValueOf maps a code back to its
 * instance.
 */
using System;

namespace DraveRix.Enums.Model
{
    public sealed class MarketID : ModelEnum
    {

        public static readonly MarketID HKEX = new MarketID("HKEX", "HKD", 0);
        public static readonly MarketID USEX = new MarketID("USEX", "USD", 1);
        /// <summary>
        /// Several markets share a currency: MAMK, SZMK, BOND and FUND all carry CNY, so their
        /// currency labels coincide.
        /// </summary>
        public static readonly MarketID MAMK = new MarketID("MAMK", "CNY", 2);
        public static readonly MarketID SZMK = new MarketID("SZMK", "CNY", 3);
        public static readonly MarketID NASDAQ = new MarketID("NASDAQ", "USD", 4);
        public static readonly MarketID HO = new MarketID("HO", "VND", 5);
        public static readonly MarketID HA = new MarketID("HA", "VND", 6);
        public static readonly MarketID OTC = new MarketID("OTC", "VND", 7);
        public static readonly MarketID UPCOM = new MarketID("UPCOM", "VND", 8);
        public static readonly MarketID AUEX = new MarketID("AUEX", "AUD", 9);
        public static readonly MarketID JPEX = new MarketID("JPEX", "JPY", 10);
        public static readonly MarketID PHEX = new MarketID("PHEX", "PHP", 11);
        public static readonly MarketID SGEX = new MarketID("SGEX", "SGD", 12);
        public static readonly MarketID THEX = new MarketID("THEX", "THD", 13);
        public static readonly MarketID MYEX = new MarketID("MYEX", "MYR", 14);
        public static readonly MarketID BOND = new MarketID("BOND", "CNY", 15);
        public static readonly MarketID FUND = new MarketID("FUND", "CNY", 16);
        public static readonly MarketID UNKNOW = new MarketID("UNKNOW", "UNKNOW", 17);

        /// <summary>
        /// Kept below the instances because static initializers run in textual order; each entry's
        /// index equals its ordinal, from HKEX 0 through UNKNOW 17.
        /// </summary>
        public static readonly MarketID[] _values = {
            HKEX, USEX, MAMK, SZMK, NASDAQ,
            HO, HA, OTC, UPCOM, AUEX, JPEX,
            PHEX, SGEX, THEX, MYEX, BOND, FUND, UNKNOW
        };

        public string CurrencyCode { get; }
        public string MarketCode { get; }

        private string _org1;

        MarketID(string marketCode, string currencyCode, int ordinal)
            : base(marketCode, ordinal)
        {
            this.MarketCode = marketCode;
            this.CurrencyCode = currencyCode;
        }

        public static MarketID[] Values()
        {
            return (MarketID[])_values.Clone();
        }

        /// <summary>
        /// Compares against Name, which the constructor fills with the market code, so
        /// ValueOf("HKEX") finds HKEX; an unmatched code returns null, not UNKNOW.
        /// </summary>
        public static MarketID ValueOf(string code)
        {
            foreach (MarketID value in Values())
                if (value.Name.Equals(code))
                    return value;
            return null;
        }

        /// <summary>
        /// Builds the label key by prefixing the market code, e.g. HKEX gives "MarketLableHKEX"; a
        /// null argument throws NullReferenceException.
        /// </summary>
        public static string MarketLabelID(MarketID pMarketID)
        {
            return "MarketLable" + pMarketID.MarketCode;
        }

        public static string CurrencyLabelID(string pCurrencyCode)
        {
            return "CurrencyLabel" + pCurrencyCode;
        }

        /// <summary>
        /// Keys on the market's currency, so USEX and NASDAQ both give "CurrencyLabelUSD".
        /// </summary>
        public static string CurrencyLabelID(MarketID pMarketID)
        {
            return "CurrencyLabel" + pMarketID.CurrencyCode;
        }

        public static string MarketIcon(MarketID pMarketID)
        {
            return "market_icon_" + pMarketID.MarketCode;
        }

    }
}
