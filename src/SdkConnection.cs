namespace H5SDK.Connection
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The quote connection's labels: tick directions and the level labels of the depth rows.
    /// </summary>
    public class SdkConnection
    {
        private static readonly string[] Numbers = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
        private static readonly SdkConnection _Instance = new SdkConnection();

        public static SdkConnection Instance
        {
            get
            {
                return _Instance;
            }
        }

        public Dictionary<int, string> BS_Dic { get; } = new Dictionary<int, string> { { 0, "买" }, { 1, "卖" } };

        public string[] IndexBuy { get; } = Numbers.Select(n => "买" + n).ToArray();

        public string[] IndexSell { get; } = Numbers.Select(n => "卖" + n).ToArray();

        // The listing-trade and OTC menus number their levels with digits.
        public string[] DelistIndexBuy { get; } = Enumerable.Range(1, Numbers.Length).Select(n => "买" + n).ToArray();

        public string[] DelistIndexSell { get; } = Enumerable.Range(1, Numbers.Length).Select(n => "卖" + n).ToArray();

        /// <summary>
        /// The label of a level, counted from 1.
        /// </summary>
        public string GetIndexText(string[] labels, int level)
        {
            return labels[level - 1];
        }
    }
}
