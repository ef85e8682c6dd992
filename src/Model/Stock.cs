namespace COM.Model
{
    using Hundsun.Framework.H5Common;
    using System.Collections.ObjectModel;

    /// <summary>
    /// One quoted product as the client shows it, filled from snapshots by SnapShotCaches.
    /// </summary>
    public class Stock
    {
        public string ProdCode { get; set; }
        public string ProdName { get; set; }
        public string HqTypeCode { get; set; }
        public decimal PerLotShare { get; set; }
        public TradeStatus tradeStatus { get; set; }
        public int ChangeCor { get; set; }
        public long Date { get; set; }
        public decimal LastPx { get; set; }
        public decimal OpenPrice { get; set; }
        public decimal HighPrice { get; set; }
        public decimal LowPrice { get; set; }
        public decimal PreclosePrice { get; set; }
        public decimal ClosePrice { get; set; }
        public decimal WavgPx { get; set; }
        public decimal SettleMent { get; set; }
        public decimal PrevSettle { get; set; }
        public decimal UpPrice { get; set; }
        public decimal DownPrice { get; set; }
        public decimal Amplitude { get; set; }
        public decimal EntrustRate { get; set; }
        public long EntrustDiff { get; set; }
        public decimal PxChange { get; set; }
        public decimal PxChangeRate { get; set; }
        public decimal TurnOverRatio { get; set; }
        public decimal VolRatio { get; set; }
        public decimal PeRate { get; set; }
        public decimal DynPbRate { get; set; }
        public long BusinessAmount { get; set; }
        public long BusinessAmountIn { get; set; }
        public long BusinessAmountOut { get; set; }
        public decimal BusinessBalance { get; set; }
        public long CurrenytAmount { get; set; }
        public long TolBuyAmount { get; set; }
        public long TolSellAmount { get; set; }
        public long Amount { get; set; }
        public long AmountDelta { get; set; }
        public long PrevAmount { get; set; }
        public decimal CirculationValue { get; set; }
        public long CirculationShares { get; set; }
        public long TotalShares { get; set; }
        public decimal MarketValue { get; set; }
        public int FallCount { get; set; }
        public int RiseCount { get; set; }
        public int FlatCount { get; set; }
        public int SharesPerHand { get; set; }
        public int TradeMins { get; set; }
        public ObservableCollection<EntrustInfo> BidGroup { get; set; }
        public ObservableCollection<EntrustInfo> OfferGroup { get; set; }
        public decimal BuyPic { get; set; }
        public decimal BuyAmount { get; set; }
        public decimal SellPic { get; set; }
        public decimal SellAmount { get; set; }
        public decimal BuyOnePic { get; set; }
        public decimal BuyOneAmount { get; set; }
        public decimal BuyTwoPic { get; set; }
        public decimal BuyTwoAmount { get; set; }
        public decimal BuyThreePic { get; set; }
        public decimal BuyThreeAmount { get; set; }
        public decimal BuyFourPic { get; set; }
        public decimal BuyFourAmount { get; set; }
        public decimal BuyFivePic { get; set; }
        public decimal BuyFiveAmount { get; set; }
        public decimal SellOnePic { get; set; }
        public decimal SellOneAmount { get; set; }
        public decimal SellTwoPic { get; set; }
        public decimal SellTwoAmount { get; set; }
        public decimal SellThreePic { get; set; }
        public decimal SellThreeAmount { get; set; }
        public decimal SellFourPic { get; set; }
        public decimal SellFourAmount { get; set; }
        public decimal SellFivePic { get; set; }
        public decimal SellFiveAmount { get; set; }
    }
}
