namespace COM.XmlOperate
{
    using COM.Model;
    using System.Collections.Generic;

    /// <summary>
    /// Lists that the client fills from its configuration at start.
    /// </summary>
    public static class XmlGrobal
    {
        public static List<MarketBelong> marketBelongList = new List<MarketBelong>();
    }
}
