namespace COM.Model
{
    /// <summary>
    /// The market state that the client sets when the user switches market.
    /// </summary>
    public class MarketChangeInfo
    {
        public int currentMarketId { get; set; }
        public bool bBrowserMarket { get; set; }
        public bool bUseShareHand { get; set; }
    }
}
