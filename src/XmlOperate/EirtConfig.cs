namespace COM.XmlOperate
{
    /// <summary>
    /// Display settings that the client sets.
    /// </summary>
    public static class EirtConfig
    {
        /// <summary>
        /// The number of depth levels shown.
        /// </summary>
        public static int DisplayGearCount { get; set; } = 5;

        /// <summary>
        /// Whether both the pick and the query buttons can be clicked.
        /// </summary>
        public static bool PickFlag { get; set; }

        public static int GetDisplayGearCount()
        {
            return DisplayGearCount;
        }
    }
}
