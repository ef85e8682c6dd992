namespace H5SDK.Connection.Tests
{
    using COM.Model;
    using COM.XmlOperate;
    using DB.Database;
    using Hundsun.Framework.H5Common;
    using Hundsun.Service.H5Sdk;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using Xunit;

    // The library keeps its state in statics, so every test runs in this one class, one at a time.
    public class SnapShotCachesTests
    {
        private static readonly SnapShotCaches Caches = SnapShotCaches.Instance;

        static SnapShotCachesTests()
        {
            // The suspended-market list is read once, at the first snapshot copy of the process.
            XmlGrobal.marketBelongList.Add(new MarketBelong { MenuID = 0x2b69, MarketCode = "SUSP" });
        }

        public SnapShotCachesTests()
        {
            EirtConfig.DisplayGearCount = 5;
            EirtConfig.PickFlag = false;
            GlobalData.marketChangeInfo = new MarketChangeInfo();
            Database.CurMainMenuID = 0;
            Caches.ClearData();
        }

        private static List<BidOfferInfo> Rows(params decimal[] prices)
        {
            return prices.Select((p, i) => new BidOfferInfo { Price = p, Amount = 100 * (i + 1) }).ToList();
        }

        [Fact]
        public void SnapshotFillsStockAndFlatLevels()
        {
            EirtConfig.DisplayGearCount = 3;
            var stock = new Stock { ProdCode = "600000", HqTypeCode = "XSHG.ES" };
            Caches.copy(stock, new SpotData { last = 10.00M, bidInfos = Rows(9.99M, 9.98M) });
            var bids = stock.BidGroup;
            var spot = new SpotData
            {
                last = 10.05M, high = 10.10M, tradeStatus = TradeStatus.交易, amplitude = 350, orderPct = 1250, chgPct = 50, turnoverRatio = 120,
                memberCount = 10, fallCount = 3, riseCount = 4,
                bidInfos = Rows(10.04M, 10.03M, 10.02M, 10.01M, 10.00M), offerInfos = Rows(10.06M, 10.07M),
            };

            Assert.Same(stock, Caches.copy(stock, spot));
            Assert.Equal(10.05M, stock.LastPx);
            Assert.Equal(1, stock.ChangeCor);
            Assert.Equal(10.10M, stock.HighPrice);
            Assert.Equal(3.5M, stock.Amplitude);
            Assert.Equal(12.5M, stock.EntrustRate);
            Assert.Equal(0.5M, stock.PxChangeRate);
            Assert.Equal(1.2M, stock.TurnOverRatio);
            Assert.Equal(3, stock.FlatCount);
            Assert.Same(bids, stock.BidGroup);
            Assert.Equal(new[] { 10.04M, 10.03M, 10.02M }, bids.Select(r => r.EntrustPx));
            Assert.Equal(new[] { 10.04M, 10.03M, 10.02M, 0M, 0M }, new[] { stock.BuyOnePic, stock.BuyTwoPic, stock.BuyThreePic, stock.BuyFourPic, stock.BuyFivePic });
            Assert.Equal(new[] { 10.06M, 100M, 10.07M, 200M, 0M }, new[] { stock.SellPic, stock.SellOneAmount, stock.SellTwoPic, stock.SellTwoAmount, stock.SellThreePic });

            Caches.copy(stock, new SpotData { last = 10.01M });
            Assert.Equal(-1, stock.ChangeCor);
            Assert.Empty(stock.BidGroup);
            Assert.Equal(0M, stock.BuyPic);
        }

        [Fact]
        public void SuspendedMarketKeepsPricesOnly()
        {
            var spot = new SpotData { last = 10M, open = 9.5M, low = 9.4M, preClose = 9.8M, vol = 1000, amplitude = 350, SettleMent = 9.7M, bidInfos = Rows(9.99M) };
            var suspended = Caches.copy(new Stock { HqTypeCode = "SUSP.X", UpPrice = 11M }, spot);
            var trading = Caches.copy(new Stock { HqTypeCode = "XSHG.ES" }, spot);

            Assert.Equal(new[] { 10M, 9.5M, 9.4M, 9.8M }, new[] { suspended.LastPx, suspended.OpenPrice, suspended.LowPrice, suspended.PreclosePrice });
            Assert.Equal(TradeStatus.停牌, suspended.tradeStatus);
            Assert.Equal(new[] { 0M, 0M, 0M, 0M, 0M }, new[] { suspended.Amplitude, suspended.BusinessAmount, suspended.SettleMent, suspended.UpPrice, suspended.BuyOnePic });
            Assert.Equal(9.99M, suspended.BidGroup[0].EntrustPx);
            Assert.Equal(TradeStatus.交易, trading.tradeStatus);
            Assert.Equal(1000, trading.BusinessAmount);
            Assert.Equal(9.7M, trading.SettleMent);
            Assert.Equal(9.99M, trading.BuyOnePic);
        }

        [Fact]
        public void HandOptionDividesOrderDifference()
        {
            var spot = new SpotData { orderDiff = 5000, sharesPerHand = 100 };
            GlobalData.marketChangeInfo.bUseShareHand = true;
            Assert.Equal(50, Caches.copy(new Stock { HqTypeCode = "XSHG.ES" }, spot).EntrustDiff);
            GlobalData.marketChangeInfo.bUseShareHand = false;
            Assert.Equal(5000, Caches.copy(new Stock { HqTypeCode = "XSHG.ES" }, spot).EntrustDiff);
        }

        [Fact]
        public void FaultInsideSnapshotIsLoggedAndStockReturned()
        {
            var stock = new Stock();
            var log = new StringWriter();
            var stderr = Console.Error;
            Console.SetError(log);
            try
            {
                Assert.Same(stock, Caches.copy(stock, new SpotData { last = 10M }));
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("NullReferenceException", log.ToString());
            Assert.Equal(0M, stock.LastPx);
        }

        [Fact]
        public void DepthRowsAreLabelledAndDiffedForCurrentMarket()
        {
            var bids = Caches.copy<EntrustInfo>(Rows(10.00M, 9.99M, 9.98M), 1, null, 0M);
            Assert.Equal(new[] { "买一", "买二", "买三" }, bids.Select(r => r.EntrustStr));
            Assert.All(bids, r => Assert.Equal(0, r.AmountDiff));
            Assert.All(bids, r => Assert.False(r.HangFlag));

            var next = new List<BidOfferInfo> { new BidOfferInfo { Price = 10.00M, Amount = 300 }, new BidOfferInfo { Price = 9.98M, Amount = 200 } };
            var again = Caches.copy<EntrustInfo>(next, 1, bids, 0M);
            Assert.Equal(new[] { 200, 0 }, again.Select(r => r.AmountDiff));
            Assert.Equal(300, bids[0].EntrustAmount);
            Assert.Equal(9.98M, bids[1].EntrustPx);

            var offers = Caches.copy<EntrustInfo>(Rows(10.01M, 10.02M), 0, null, 0M);
            Assert.Equal(new[] { "卖二", "卖一" }, offers.Select(r => r.EntrustStr));
            Assert.Equal(new[] { 10.02M, 10.01M }, offers.Select(r => r.EntrustPx));

            var empty = new List<BidOfferInfo>();
            Assert.Equal(new[] { "买一", "买二", "买三", "买四", "买五" }, Caches.copy<EntrustInfo>(empty, 1, null, 0M).Select(r => r.EntrustStr));
            Assert.Equal(5, empty.Count);
            Assert.Empty(Caches.copy<EntrustInfo>(Rows(10M), 2, null, 0M));
        }

        [Fact]
        public void DepthRowsAreLabelledForListingTradeMenu()
        {
            Database.CurMainMenuID = 0x2b6a;
            Assert.Equal(new[] { "买1", "买2" }, Caches.copy<EntrustInfo>(Rows(10.00M, 9.99M), 1, null).Select(r => r.EntrustStr));
            var offers = Caches.copy<EntrustInfo>(Rows(10.01M, 10.02M), 0, null);
            Assert.Equal(new[] { "卖2", "卖1" }, offers.Select(r => r.EntrustStr));
            Assert.All(offers, r => Assert.True(r.HangFlag));

            var next = new List<BidOfferInfo> { new BidOfferInfo { Price = 10.02M, Amount = 500 }, new BidOfferInfo { Price = 10.04M, Amount = 100 } };
            var again = Caches.copy<EntrustInfo>(next, 0, offers, false, false);
            Assert.Equal(new[] { "卖1", "卖2" }, again.Select(r => r.EntrustStr));
            Assert.Equal(new[] { 300, 0 }, again.Select(r => r.AmountDiff));
            Assert.Equal(500, offers[0].EntrustAmount);
        }

        [Fact]
        public void PickAndQueryMarksFollowMarketAndSettings()
        {
            var rows = Rows(10.00M, 9.99M, 0M);
            Func<string[]> current = () => Caches.copy<EntrustInfo>(rows.ToList(), 1, null, 0M).Select(r => r.HangStr).ToArray();
            Func<string[]> listing = () => Caches.copy<EntrustInfo>(rows.ToList(), 0, null, false, false).Select(r => r.HangStr).ToArray();

            GlobalData.marketChangeInfo.currentMarketId = 0x2b68;
            Assert.Equal(new[] { "摘", "查", "" }, current());
            EirtConfig.PickFlag = true;
            Assert.Equal(new[] { "", "", "" }, current());
            GlobalData.marketChangeInfo.currentMarketId = 0x2b6b;
            Assert.Equal(new[] { "摘", "摘", "" }, current());
            Assert.Equal("买1", Caches.copy<EntrustInfo>(rows.ToList(), 1, null, 0M)[0].EntrustStr);
            GlobalData.marketChangeInfo.bBrowserMarket = true;
            Assert.Equal(new[] { "", "", "" }, current());
            GlobalData.marketChangeInfo.currentMarketId = 0;
            GlobalData.marketChangeInfo.bBrowserMarket = false;
            Assert.Equal(new[] { "", "", "" }, current());

            Database.CurMainMenuID = 0x2b6a;
            Assert.Equal(new[] { "摘", "摘", "" }, listing());
            EirtConfig.PickFlag = false;
            Assert.Equal(new[] { "摘", "查", "" }, listing());
            Database.CurMainMenuID = 0;
            Assert.Equal(new[] { null, null, (string)null }, listing());
        }

        [Fact]
        public void BestOfferPriceDiffFollowsGearAndOrder()
        {
            EirtConfig.DisplayGearCount = 3;
            var reversed = Caches.copy<EntrustInfo>(Rows(10.05M, 10.06M, 10.07M), 0, null, 0M);
            Caches.copy<EntrustInfo>(Rows(10.06M, 10.07M, 10.08M), 0, reversed, 0M);
            Assert.Equal(new[] { 0M, 0M, 0.01M }, reversed.Select(r => r.PriceDiff));

            var menuReversed = Caches.copy<EntrustInfo>(Rows(10.05M, 10.06M, 10.07M), 0, null);
            Caches.copy<EntrustInfo>(Rows(10.06M, 10.07M, 10.08M), 0, menuReversed);
            Assert.Equal(new[] { 0M, 0M, 0.01M }, menuReversed.Select(r => r.PriceDiff));

            var inOrder = Caches.copy<EntrustInfo>(Rows(10.05M, 10.06M, 10.07M), 0, null, false, false);
            Caches.copy<EntrustInfo>(Rows(10.06M, 10.07M, 10.08M), 0, inOrder, false, false);
            Assert.Equal(new[] { 0.01M, 0M, 0M }, inOrder.Select(r => r.PriceDiff));
        }

        [Fact]
        public void DepthRowsAreRefreshedInPlace()
        {
            EirtConfig.DisplayGearCount = 3;
            var group = Caches.copy<EntrustInfo>(Rows(10M, 9M, 8M, 7M, 6M), null);
            Assert.Equal(new[] { 10M, 9M, 8M }, group.Select(r => r.EntrustPx));
            var first = group[0];
            var changed = new List<string>();
            first.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.Same(group, Caches.copy(Rows(11M, 9M), group));
            Assert.Same(first, group[0]);
            Assert.Equal(new[] { 11M, 9M }, group.Select(r => r.EntrustPx));
            Assert.Equal(new[] { "EntrustPx" }, changed);

            Caches.copy(new List<BidOfferInfo>(), group);
            Assert.Equal(new[] { 0M, 0M, 0M }, group.Select(r => r.EntrustPx));
            Caches.copy<EntrustInfo>(null, group);
            Assert.Empty(group);
        }

        [Fact]
        public void TicksComeNewestFirstWithLabels()
        {
            var ticks = new List<Transaction>
            {
                new Transaction { hqPx = 10.00M, businessDirection = 0 },
                new Transaction { hqPx = 10.02M, businessDirection = 1 },
                new Transaction { hqPx = 10.02M, businessDirection = 2, businessAmount = 300 },
            };
            foreach (var rows in new[] { Caches.copy(ticks), Caches.copy(ticks, 100M) })
            {
                Assert.Equal(new[] { 10.02M, 10.02M, 10.00M }, rows.Select(r => r.HqPrice));
                Assert.Equal(new[] { null, "卖", "买" }, rows.Select(r => r.BusinessDictStr));
                Assert.Equal(new[] { 0, 0, -1 }, rows.Select(r => r.PriceChgFlag));
                Assert.Equal(300, rows[0].BusinessAmount);
            }
            Assert.Empty(Caches.copy(null));
        }

        [Fact]
        public void MarketNameIsLookedUpByMic()
        {
            Caches.AllmarketList.Add(new MarketInfo { FinanceMic = "XSHG", FinanceName = "上海" });
            Caches.AllmarketList.Add(new MarketInfo { FinanceMic = "XSHG", FinanceName = "other" });
            Assert.Equal("上海", Caches.GetMarketName("XSHG"));
            Assert.Null(Caches.GetMarketName("XSHE"));
        }

        [Fact]
        public void InitCompleteReplacesLongNames()
        {
            var longName = new string('长', 21);
            var first = new Stock { ProdCode = "A1", ProdName = "a" };
            var twin = new Stock { ProdCode = "A1", ProdName = "b" };
            var other = new Stock { ProdCode = "B1", ProdName = "c" };
            Caches.AllmarketStockList["XSHG"] = new ObservableCollection<Stock> { first, twin, other };
            var goods = new DataTable();
            goods.Columns.Add("goods_code");
            goods.Columns.Add("goods_name");
            goods.Rows.Add("A1", longName);
            goods.Rows.Add("B1", new string('短', 20));

            QuoteService.GoodsLoaded(goods);
            Assert.Equal(new[] { longName, "b", "c" }, new[] { first.ProdName, twin.ProdName, other.ProdName });
        }

        [Fact]
        public void ClearDataEmptiesEveryCache()
        {
            Assert.False(Caches.GetMarketInitFlag());
            Caches.AllsnapshotList["XSHG"] = new ObservableCollection<Stock>();
            Caches.AllmarketStockList["XSHG"] = new ObservableCollection<Stock>();
            Caches.AllmarketList.Add(new MarketInfo());
            Caches.AllplateDic["p"] = new Dictionary<string, string>();
            Caches.AllstockInfoList.Add(new Stock());
            Caches.m_snapshotList["XSHG"] = new ObservableCollection<Stock>();
            Assert.True(Caches.GetMarketInitFlag());

            Caches.ClearData();
            Assert.False(Caches.GetMarketInitFlag());
            Assert.Empty(Caches.AllmarketStockList);
            Assert.Empty(Caches.AllmarketList);
            Assert.Empty(Caches.AllplateDic);
            Assert.Empty(Caches.AllstockInfoList);
            Assert.Empty(Caches.m_snapshotList);
        }
    }
}
