namespace DB.Database
{
    /// <summary>
    /// The client's menu state.
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// The main menu open now; 0x2b6a is the listing-trade menu.
        /// </summary>
        public static int CurMainMenuID { get; set; }
    }
}
