namespace COM.Model
{
    /// <summary>
    /// The menu that a market belongs to.
    /// </summary>
    public class MarketBelong
    {
        public int MenuID { get; set; }
        public string MarketCode { get; set; }
    }
}
