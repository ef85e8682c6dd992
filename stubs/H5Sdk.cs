// Stand-in for the quote SDK's service (Hundsun.Service.H5Sdk), which no package registry serves:
// the init-complete event, raised with the goods table that the SDK has loaded.
namespace Hundsun.Service.H5Sdk
{
    using System;
    using System.Data;

    public static class QuoteService
    {
        public static event Func<DataTable, bool> OninitComplete;

        /// <summary>
        /// Raises OninitComplete with the loaded goods table (columns goods_code, goods_name).
        /// </summary>
        public static void GoodsLoaded(DataTable goods)
        {
            OninitComplete?.Invoke(goods);
        }
    }
}
