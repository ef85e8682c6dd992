namespace COM.Model
{
    /// <summary>
    /// A market: its code (MIC) and its name.
    /// </summary>
    public class MarketInfo
    {
        public string FinanceMic { get; set; }
        public string FinanceName { get; set; }
    }
}
