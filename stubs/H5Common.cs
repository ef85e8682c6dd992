// Stand-in for the quote SDK's common data types (Hundsun.Framework.H5Common), which no
// package registry serves: only the types and members that src/ reads, as plain values.
namespace Hundsun.Framework.H5Common
{
    using System.Collections.Generic;

    public enum TradeStatus
    {
        交易,
        停牌
    }

    public class BidOfferInfo
    {
        public decimal Price { get; set; }
        public long Amount { get; set; }
    }

    public class Transaction
    {
        public long businessAmount { get; set; }
        public int businessDirection { get; set; }
        public int businessTime { get; set; }
        public decimal hqPx { get; set; }
    }

    public class SpotData
    {
        public string ProdCode { get; set; }
        public TradeStatus tradeStatus { get; set; }
        public decimal last { get; set; }
        public decimal open { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        public decimal close { get; set; }
        public decimal preClose { get; set; }
        public decimal wavg { get; set; }
        public decimal SettleMent { get; set; }
        public decimal PrevSettle { get; set; }
        public decimal uppx { get; set; }
        public decimal downpx { get; set; }
        public decimal amplitude { get; set; }
        public decimal orderPct { get; set; }
        public long orderDiff { get; set; }
        public decimal chg { get; set; }
        public decimal chgPct { get; set; }
        public decimal turnoverRatio { get; set; }
        public decimal volRatio { get; set; }
        public decimal pe { get; set; }
        public decimal dynPb { get; set; }
        public long vol { get; set; }
        public long invol { get; set; }
        public long outvol { get; set; }
        public decimal turnover { get; set; }
        public long lastVol { get; set; }
        public long tolBuyAmount { get; set; }
        public long tolSellAmount { get; set; }
        public long Amount { get; set; }
        public long AmountDelta { get; set; }
        public long PrevAmount { get; set; }
        public decimal circulationValue { get; set; }
        public long circulationShares { get; set; }
        public long totalShares { get; set; }
        public decimal marketValue { get; set; }
        public int fallCount { get; set; }
        public int riseCount { get; set; }
        public int memberCount { get; set; }
        public int sharesPerHand { get; set; }
        public int mins { get; set; }
        public long dataTimeStamp { get; set; }
        public List<BidOfferInfo> bidInfos { get; set; }
        public List<BidOfferInfo> offerInfos { get; set; }
    }
}
