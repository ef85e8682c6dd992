namespace COM.Model
{
    /// <summary>
    /// Client-wide state.
    /// </summary>
    public static class GlobalData
    {
        public static MarketChangeInfo marketChangeInfo = new MarketChangeInfo();
    }
}
