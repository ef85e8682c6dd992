// The caller's part: set the gear, make a stock, apply two snapshots and print what they gave.
using COM.Model;
using COM.XmlOperate;
using H5SDK.Connection;
using Hundsun.Framework.H5Common;
using System;
using System.Collections.Generic;

EirtConfig.DisplayGearCount = 3;
var stock = new Stock { ProdCode = "600000", HqTypeCode = "XSHG.ES" };
foreach (var last in new[] { 10.00M, 10.05M })
{
    var spot = new SpotData
    {
        ProdCode = stock.ProdCode,
        last = last,
        bidInfos = new List<BidOfferInfo> { new BidOfferInfo { Price = last - 0.01M, Amount = 300 }, new BidOfferInfo { Price = last - 0.02M, Amount = 500 } },
        offerInfos = new List<BidOfferInfo> { new BidOfferInfo { Price = last + 0.01M, Amount = 200 } },
    };
    SnapShotCaches.Instance.copy(stock, spot);
    Console.WriteLine("LastPx {0} ChangeCor {1} BuyPic {2} SellPic {3}", stock.LastPx, stock.ChangeCor, stock.BuyPic, stock.SellPic);
    foreach (var row in stock.BidGroup)
    {
        Console.WriteLine("  bid {0} x {1}", row.EntrustPx, row.EntrustAmount);
    }
}
