namespace COM.Model
{
    /// <summary>
    /// One tick row of the tick list.
    /// </summary>
    public class TransactionInfo
    {
        public long BusinessAmount { get; set; }
        public int BusinessDirection { get; set; }
        public int BusinessTime { get; set; }
        public decimal HqPrice { get; set; }
        public string BusinessDictStr { get; set; }
        public int PriceChgFlag { get; set; }
    }
}
