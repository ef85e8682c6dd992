/*
 * Keeps one shared cache of market quote data and turns raw snapshot, order-book and trade records
 * into Stock, EntrustInfo and TransactionInfo objects held in observable collections. The static
 * constructor builds the single instance and attaches its InitName to QuoteService.OninitComplete,
 * which later writes long product names from a DataTable onto the cached stocks. copy(Stock,
 * SpotData) is the main update path: under one lock it fills a Stock from a snapshot, rebuilds its
 * bid and offer groups through the two-argument list copy, and only then mirrors those groups into
 * the flat Buy and Sell level fields. The longer list copy overloads build fresh level rows with
 * labels, pick markers and changes against the previous rows, then write the new values back into
 * those previous rows for the next comparison; the transaction copies reverse a trade list and
 * flag each row's price move. ClearData empties every cache, which makes GetMarketInitFlag false
 * again until snapshots are reloaded.
 */
namespace H5SDK.Connection
{
    using COM.Model;
    using COM.XmlOperate;
    using DB.Database;
    using Hundsun.Framework.H5Common;
    using Hundsun.Service.H5Sdk;
    using HSUCF.WPF.Core;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Holds the quote caches and conversion routines as instance state on one object reached
    /// through Instance. No instance constructor is declared, so C# provides a public parameterless
    /// one; any extra object built that way gets its own empty caches and is not attached to
    /// QuoteService.OninitComplete.
    /// </summary>
    public class SnapShotCaches
    {
        private static SnapShotCaches _Instance;
        /// <summary>
        /// Backing fields for the All properties. Their setters swap the whole collection, so code
        /// that kept a reference to the previous collection keeps seeing it, while ClearData
        /// empties whichever collection is current at the time.
        /// </summary>
        private ConcurrentDictionary<string, ObservableCollection<Stock>> allsnapshotList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();
        private ConcurrentDictionary<string, ObservableCollection<Stock>> allmarketStockList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();
        private List<MarketInfo> allmarketList = new List<MarketInfo>();
        /// <summary>
        /// Stays null until the first copy(Stock, SpotData) call fills it; once filled it is not
        /// rebuilt, so later changes to XmlGrobal.marketBelongList do not change which stocks are
        /// treated as suspended.
        /// </summary>
        private List<string> suspendedMarkets;
        /// <summary>
        /// Guards only the two-argument list copy. Because copy(Stock, SpotData) calls that
        /// overload while holding SpotInfoObj, that path takes the locks in the order SpotInfoObj
        /// then FiveInfoObj; the longer list copy overloads take no lock.
        /// </summary>
        private static readonly object FiveInfoObj;
        /// <summary>
        /// These public m_ caches are only cleared by ClearData; nothing else in this class reads
        /// or writes them.
        /// </summary>
        public List<string> MarketList = new List<string>();
        public ConcurrentDictionary<string, ObservableCollection<Stock>> m_marketStockList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();
        public List<MarketInfo> m_marketList = new List<MarketInfo>();
        public ConcurrentDictionary<string, ObservableCollection<Stock>> m_snapshotList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();
        public Dictionary<string, Dictionary<string, string>> m_plateDic = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Serializes copy(Stock, SpotData), so two snapshots for the same Stock cannot interleave
        /// their field writes or their ChangeCor comparison against the previous LastPx.
        /// </summary>
        private static readonly object SpotInfoObj;

        /// <summary>
        /// Order matters here: both lock objects exist before the instance is built, and the
        /// instance exists before its InitName is attached, since the handler is bound to that
        /// object.
        /// </summary>
        static SnapShotCaches()
        {
            SpotInfoObj = new object();
            FiveInfoObj = new object();
            _Instance = new SnapShotCaches();
            // The handler is attached once and this class never detaches it, so every raise of
            // OninitComplete for the life of the process runs InitName on the shared instance.
            QuoteService.OninitComplete += _Instance.InitName;

        }

        /// <summary>
        /// Snapshot cache keyed by string; GetMarketInitFlag reports true as soon as it holds at
        /// least one entry.
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> AllsnapshotList
        {
            get
            {
                return this.allsnapshotList;
            }
            set
            {
                this.allsnapshotList = value;
            }
        }

        /// <summary>
        /// Per-market stock lists; InitName walks every list here to set product names, so a stock
        /// only gets a name update if it sits in one of these collections when the event fires.
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> AllmarketStockList
        {
            get
            {
                return this.allmarketStockList;
            }
            set
            {
                this.allmarketStockList = value;
            }
        }

        /// <summary>
        /// GetMarketName searches the backing field directly, so the list assigned here is the one
        /// it queries.
        /// </summary>
        public List<MarketInfo> AllmarketList
        {
            get
            {
                return this.allmarketList;
            }
            set
            {
                this.allmarketList = value;
            }
        }

        /// <summary>
        /// Returns the object created in the static constructor; nothing in this class replaces it
        /// afterwards.
        /// </summary>
        public static SnapShotCaches Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Builds the suspended-market codes from every XmlGrobal.marketBelongList entry whose
        /// MenuID is 0x2b69, taking each entry's MarketCode. The null check makes repeat calls do
        /// nothing; a code listed twice is stored twice, which does not change the Contains test in
        /// copy(Stock, SpotData).
        /// </summary>
        private void LoadSuspendedMarkets()
        {
            if (this.suspendedMarkets == null)
            {
                this.suspendedMarkets = new List<string>();
                foreach (MarketBelong belong in from q in XmlGrobal.marketBelongList
                                                where q.MenuID == 0x2b69
                                                select q)
                {
                    this.suspendedMarkets.Add(belong.MarketCode);
                }
            }
        }

        /// <summary>
        /// True once any snapshot has been cached; after ClearData it is false again until
        /// AllsnapshotList is filled.
        /// </summary>
        public bool GetMarketInitFlag()
        {
            return this.AllsnapshotList.Count > 0;
        }

        /// <summary>
        /// The null check is needed because the AllstockInfoList setter accepts null. suspendedMarkets
        /// is deliberately kept.
        /// </summary>
        public void ClearData()
        {
            // Collections are emptied in place rather than replaced, so any view or caller holding
            // these same instances sees them empty too.
            AllplateDic.Clear();
            this.AllsnapshotList.Clear();
            this.AllmarketStockList.Clear();
            this.AllmarketList.Clear();
            this.m_snapshotList.Clear();
            this.m_marketStockList.Clear();
            this.m_marketList.Clear();
            this.m_plateDic.Clear();
            if (this.AllstockInfoList != null)
            {
                this.AllstockInfoList.Clear();
            }
        }

        /// <summary>
        /// Read on every call, so a changed display gear count applies from the next update without
        /// resetting any cache.
        /// </summary>
        private static int GetConfiguredGear()
        {
            return EirtConfig.GetDisplayGearCount();
        }

        /// <summary>
        /// Zeroes the best-bid pair and all five numbered bid levels; used both when the bid group
        /// is empty and for suspended stocks.
        /// </summary>
        private static void ClearBidFlatFields(Stock stock)
        {
            stock.BuyPic = 0M;
            stock.BuyAmount = 0M;
            stock.BuyOnePic = 0M;
            stock.BuyOneAmount = 0M;
            stock.BuyTwoPic = 0M;
            stock.BuyTwoAmount = 0M;
            stock.BuyThreePic = 0M;
            stock.BuyThreeAmount = 0M;
            stock.BuyFourPic = 0M;
            stock.BuyFourAmount = 0M;
            stock.BuyFivePic = 0M;
            stock.BuyFiveAmount = 0M;
        }

        private static void ClearOfferFlatFields(Stock stock)
        {
            stock.SellPic = 0M;
            stock.SellAmount = 0M;
            stock.SellOnePic = 0M;
            stock.SellOneAmount = 0M;
            stock.SellTwoPic = 0M;
            stock.SellTwoAmount = 0M;
            stock.SellThreePic = 0M;
            stock.SellThreeAmount = 0M;
            stock.SellFourPic = 0M;
            stock.SellFourAmount = 0M;
            stock.SellFivePic = 0M;
            stock.SellFiveAmount = 0M;
        }

        /// <summary>
        /// Mirrors the bid group into the flat Buy fields. BuyPic and BuyAmount always take level
        /// 0, while numbered levels beyond the shown depth are zeroed; indexing is bounded by
        /// displayGear, which never exceeds the group size.
        /// </summary>
        private static void SyncBidFlatFields(Stock stock)
        {
            if (stock.BidGroup == null || stock.BidGroup.Count == 0)
            {
                ClearBidFlatFields(stock);
                return;
            }

            // Depth is the smallest of the group size, the configured gear count and five.
            // Example: 3 levels with a configured count of 10 gives 3, so BuyOne to BuyThree are
            // filled and BuyFour and BuyFive become 0; with a configured count of 0 every numbered
            // level is 0 but BuyPic still holds level 0.
            var displayGear = Math.Min(stock.BidGroup.Count, Math.Min(GetConfiguredGear(), 5));
            stock.BuyPic = stock.BidGroup[0].EntrustPx;
            stock.BuyAmount = stock.BidGroup[0].EntrustAmount;
            stock.BuyOnePic = displayGear >= 1 ? stock.BidGroup[0].EntrustPx : 0M;
            stock.BuyOneAmount = displayGear >= 1 ? stock.BidGroup[0].EntrustAmount : 0;
            stock.BuyTwoPic = displayGear >= 2 ? stock.BidGroup[1].EntrustPx : 0M;
            stock.BuyTwoAmount = displayGear >= 2 ? stock.BidGroup[1].EntrustAmount : 0;
            stock.BuyThreePic = displayGear >= 3 ? stock.BidGroup[2].EntrustPx : 0M;
            stock.BuyThreeAmount = displayGear >= 3 ? stock.BidGroup[2].EntrustAmount : 0;
            stock.BuyFourPic = displayGear >= 4 ? stock.BidGroup[3].EntrustPx : 0M;
            stock.BuyFourAmount = displayGear >= 4 ? stock.BidGroup[3].EntrustAmount : 0;
            stock.BuyFivePic = displayGear >= 5 ? stock.BidGroup[4].EntrustPx : 0M;
            stock.BuyFiveAmount = displayGear >= 5 ? stock.BidGroup[4].EntrustAmount : 0;
        }

        /// <summary>
        /// Same rules as SyncBidFlatFields, applied to the offer group and the Sell fields; index 0
        /// of OfferGroup is read as the first level, matching the level order the two-argument list
        /// copy produces.
        /// </summary>
        private static void SyncOfferFlatFields(Stock stock)
        {
            if (stock.OfferGroup == null || stock.OfferGroup.Count == 0)
            {
                ClearOfferFlatFields(stock);
                return;
            }

            var displayGear = Math.Min(stock.OfferGroup.Count, Math.Min(GetConfiguredGear(), 5));
            stock.SellPic = stock.OfferGroup[0].EntrustPx;
            stock.SellAmount = stock.OfferGroup[0].EntrustAmount;
            stock.SellOnePic = displayGear >= 1 ? stock.OfferGroup[0].EntrustPx : 0M;
            stock.SellOneAmount = displayGear >= 1 ? stock.OfferGroup[0].EntrustAmount : 0;
            stock.SellTwoPic = displayGear >= 2 ? stock.OfferGroup[1].EntrustPx : 0M;
            stock.SellTwoAmount = displayGear >= 2 ? stock.OfferGroup[1].EntrustAmount : 0;
            stock.SellThreePic = displayGear >= 3 ? stock.OfferGroup[2].EntrustPx : 0M;
            stock.SellThreeAmount = displayGear >= 3 ? stock.OfferGroup[2].EntrustAmount : 0;
            stock.SellFourPic = displayGear >= 4 ? stock.OfferGroup[3].EntrustPx : 0M;
            stock.SellFourAmount = displayGear >= 4 ? stock.OfferGroup[3].EntrustAmount : 0;
            stock.SellFivePic = displayGear >= 5 ? stock.OfferGroup[4].EntrustPx : 0M;
            stock.SellFiveAmount = displayGear >= 5 ? stock.OfferGroup[4].EntrustAmount : 0;
        }

        /// <summary>
        /// Writes one snapshot into an existing Stock and returns that same object. Any exception,
        /// such as the one from splitting a null HqTypeCode, is logged and the stock comes back
        /// with only the fields written before the failure updated.
        /// </summary>
        public Stock copy(Stock stock, SpotData spotdata)
        {
            lock (SpotInfoObj)
            {
                try
                {
                    int percentScale = 100;
                    // Loads the suspended-market codes lazily on the first call; the call sits
                    // inside the lock, so only one thread ever builds the list.
                    if (this.suspendedMarkets == null)
                    {
                        this.LoadSuspendedMarkets();
                    }
                    // A stock is treated as suspended when the market code before the first '.' of
                    // HqTypeCode is in suspendedMarkets. For "ABC.X" the code checked is "ABC". Such
                    // stocks take only prices from the snapshot, and every statistic is zeroed.
                    if ((this.suspendedMarkets != null) && this.suspendedMarkets.Contains(stock.HqTypeCode.Split('.').First()))
                    {
                        stock.LastPx = spotdata.last;
                        stock.OpenPrice = spotdata.open;
                        stock.HighPrice = spotdata.high;
                        stock.LowPrice = spotdata.low;
                        stock.PreclosePrice = spotdata.preClose;
                        stock.WavgPx = spotdata.SettleMent;
                        stock.Amplitude = 0;
                        stock.BusinessAmount = 0;
                        stock.BusinessAmountIn = 0;
                        stock.BusinessAmountOut = 0;
                        stock.BusinessBalance = 0;
                        stock.tradeStatus = TradeStatus.停牌;
                        if (stock.LastPx == 0M || stock.LastPx == spotdata.last || spotdata.last == 0M)
                        {
                            stock.ChangeCor = 0;
                        }
                        else if (stock.LastPx < spotdata.last)
                        {
                            stock.ChangeCor = 1;
                        }
                        else
                        {
                            stock.ChangeCor = -1;
                        }
                        stock.CirculationValue = 0;
                        stock.CirculationShares = 0;
                        stock.TotalShares = 0;
                        stock.Date = 0L;
                        stock.CurrenytAmount = 0;
                        stock.DownPrice = 0;
                        stock.DynPbRate = 0;
                        stock.EntrustDiff = 0;
                        stock.EntrustRate = 0;
                        stock.MarketValue = 0;
                        // The level groups are still rebuilt from the snapshot, but the two Clear
                        // calls below zero the flat level fields, so for such a stock only the
                        // group collections carry order-book data.
                        stock.OfferGroup = this.copy<EntrustInfo>(spotdata.offerInfos, stock.OfferGroup);
                        stock.BidGroup = this.copy<EntrustInfo>(spotdata.bidInfos, stock.BidGroup);
                        stock.TolBuyAmount = 0;
                        stock.TolSellAmount = 0;
                        stock.FallCount = 0;
                        stock.RiseCount = 0;
                        stock.FlatCount = 0;
                        stock.Amount = 0;
                        stock.AmountDelta = 0;
                        stock.PrevAmount = 0;
                        stock.SettleMent = 0;
                        stock.PrevSettle = 0;
                        stock.PeRate = 0;
                        stock.PxChange = 0;
                        stock.PxChangeRate = 0;
                        stock.SharesPerHand = 0;
                        stock.TurnOverRatio = 0;
                        stock.UpPrice = 0;
                        stock.VolRatio = 0;
                        stock.TradeMins = 0;
                        stock.ClosePrice = 0;
                        ClearBidFlatFields(stock);
                        ClearOfferFlatFields(stock);
                        return stock;
                    }
                    // Normal path: prices, volumes and statistics come straight from the snapshot,
                    // with percentage fields scaled by percentScale.
                    stock.WavgPx = spotdata.wavg;
                    stock.OpenPrice = spotdata.open;
                    stock.HighPrice = spotdata.high;
                    stock.LowPrice = spotdata.low;
                    stock.PreclosePrice = spotdata.preClose;
                    stock.SettleMent = spotdata.SettleMent;
                    // Amplitude, EntrustRate, PxChangeRate and TurnOverRatio are each divided by
                    // 100, so every stored value is one hundredth of the snapshot value.
                    stock.Amplitude = spotdata.amplitude / percentScale;
                    stock.BusinessAmount = spotdata.vol;
                    stock.BusinessAmountIn = spotdata.invol;
                    stock.BusinessAmountOut = spotdata.outvol;
                    stock.BusinessBalance = spotdata.turnover;
                    stock.tradeStatus = spotdata.tradeStatus;
                    // ChangeCor compares the previous LastPx with the new price, so it must run
                    // before LastPx is overwritten below. Example: previous 10.00 and new 10.05
                    // gives 1, previous 10.05 and new 10.00 gives -1; a first update with LastPx
                    // 0, an unchanged price or a new price of 0 gives 0.
                    if (stock.LastPx == 0M || stock.LastPx == spotdata.last || spotdata.last == 0M)
                    {
                        stock.ChangeCor = 0;
                    }
                    else if (stock.LastPx < spotdata.last)
                    {
                        stock.ChangeCor = 1;
                    }
                    else
                    {
                        stock.ChangeCor = -1;
                    }
                    stock.LastPx = spotdata.last;
                    stock.CirculationValue = spotdata.circulationValue;
                    stock.CirculationShares = spotdata.circulationShares;
                    stock.TotalShares = spotdata.totalShares;
                    stock.Date = spotdata.dataTimeStamp;
                    stock.CurrenytAmount = spotdata.lastVol;
                    stock.DownPrice = spotdata.downpx;
                    stock.DynPbRate = spotdata.dynPb;
                    // With bUseShareHand off the divisor is 1 and EntrustDiff equals orderDiff;
                    // with it on, an orderDiff of 5000 and sharesPerHand of 100 gives 50. If
                    // sharesPerHand is 0 or negative the division is skipped and EntrustDiff keeps
                    // its previous value.
                    int sharesPerHand = GlobalData.marketChangeInfo.bUseShareHand ? spotdata.sharesPerHand : 1;
                    UcfContext.LogInfo(string.Format("商品{0}的手数为{1}", stock.ProdCode, sharesPerHand));
                    //当选项设置返现手差（行情返回的买卖差）以手为单位进行显示的时候执行
                    if (sharesPerHand > 0)
                    {
                        //手差=返回的买卖差值/手数
                        stock.EntrustDiff = spotdata.orderDiff / sharesPerHand;
                    }
                    stock.EntrustRate = spotdata.orderPct / percentScale;
                    stock.MarketValue = spotdata.marketValue;
                    // The groups must be rebuilt before the two Sync calls run, because those read
                    // the flat Buy and Sell values from these collections. The two-argument copy
                    // updates existing collections in place and returns the same instance.
                    stock.OfferGroup = this.copy<EntrustInfo>(spotdata.offerInfos, stock.OfferGroup);
                    stock.BidGroup = this.copy<EntrustInfo>(spotdata.bidInfos, stock.BidGroup);
                    stock.TolBuyAmount = spotdata.tolBuyAmount;
                    stock.TolSellAmount = spotdata.tolSellAmount;
                    stock.FallCount = spotdata.fallCount;
                    stock.RiseCount = spotdata.riseCount;
                    // Members neither falling nor rising. Example: 100 members with 30 falling and
                    // 50 rising gives 20 flat.
                    stock.FlatCount = (spotdata.memberCount - spotdata.fallCount) - spotdata.riseCount;
                    stock.Amount = spotdata.Amount;
                    stock.AmountDelta = spotdata.AmountDelta;
                    stock.PrevAmount = spotdata.PrevAmount;
                    stock.PrevSettle = spotdata.PrevSettle;
                    stock.PeRate = spotdata.pe;
                    stock.PxChange = spotdata.chg;
                    stock.PxChangeRate = spotdata.chgPct / percentScale;
                    // Stored as sent even when bUseShareHand is off, unlike the divisor used for
                    // EntrustDiff above.
                    stock.SharesPerHand = spotdata.sharesPerHand;
                    stock.TurnOverRatio = spotdata.turnoverRatio / percentScale;
                    stock.UpPrice = spotdata.uppx;
                    stock.VolRatio = spotdata.volRatio;
                    stock.TradeMins = spotdata.mins;
                    stock.ClosePrice = spotdata.close;
                    SyncBidFlatFields(stock);
                    UcfContext.LogInfo(string.Format("商品{0}的买价为{1},买量为{2}", spotdata.ProdCode, stock.BuyPic, stock.BuyAmount));
                    SyncOfferFlatFields(stock);
                    UcfContext.LogInfo(string.Format("商品{0}的卖价为{1},卖量为{2}", spotdata.ProdCode, stock.SellPic, stock.SellAmount));
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed; the caller still gets the stock back.
                    UcfContext.LogError(ex.ToString());
                }
                return stock;
            }
        }

        /// <summary>
        /// Builds fresh level rows for one side of the book with labels and pick markers, then
        /// compares them with PreFiveInfos and writes the new values into it. tag 1 means bid rows
        /// in level order, tag 0 means offer rows, reversed when reveseSell is true; any other tag
        /// yields an empty result.
        /// </summary>
        public ObservableCollection<T> copy<T>(List<BidOfferInfo> fiveInfos, int tag, ObservableCollection<T> PreFiveInfos, decimal perShare, bool isfirst = false, bool reveseSell = true) where T : EntrustInfo, new()
        {
            ObservableCollection<T> values = new ObservableCollection<T>();
            if (perShare != 0M)//目前是用于期权的每手股数，大于0的情况处理
            {
                Convert.ToInt32(perShare);
            }
            // A null source gives an empty result, and since length is then 0 nothing is compared
            // or written back.
            if (fiveInfos != null)
            {
                if (fiveInfos.Count == 0)
                {
                    // An empty source list is padded in place with five default entries, so the
                    // caller's list keeps them afterwards and the rows show blank levels up to the
                    // gear count.
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                }
                // pickOnly is true only for market id 0x2b6b when the browser-market mode is off. It
                // decides whether "摘" is shown regardless of level.
                bool pickOnly = (GlobalData.marketChangeInfo.currentMarketId == 0x2b6b) && !GlobalData.marketChangeInfo.bBrowserMarket;
                int displayGear = EirtConfig.GetDisplayGearCount();//获取列表档位数。
                // Example: ten source levels with a gear count of 5 build five rows; three source
                // levels with a gear count of 5 build three.
                int count = Math.Min(fiveInfos.Count, displayGear);
                for (int level = 0; level < count; level++)
                {
                    T item = new T();
                    item.EntrustPx = fiveInfos[level].Price;
                    item.EntrustIndex = level;
                    item.EntrustAmount = fiveInfos[level].Amount;
                    item.HangStr = "";
                    // Bid rows are appended, so row 0 is the first level.
                    if (tag == 1)
                    {
                        // For these two market ids every row carries HangFlag, and its label comes
                        // from DelistIndexBuy for 0x2b6b or IndexBuy for 0x2b68; the label number
                        // is level + 1, so row 0 is labelled as level 1.
                        if ((GlobalData.marketChangeInfo.currentMarketId == 0x2b6b) || (GlobalData.marketChangeInfo.currentMarketId == 0x2b68))
                        {
                            item.HangFlag = true;
                            if (GlobalData.marketChangeInfo.currentMarketId == 0x2b68)//期权
                            {
                                item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.IndexBuy, level + 1);
                            }
                            else if (GlobalData.marketChangeInfo.currentMarketId == 0x2b6b)//三板
                            {
                                item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.DelistIndexBuy, level + 1);
                            }
                            //如果委托价为0即“--”，不显示查摘。
                            if (item.EntrustPx == 0M)
                            {
                                item.HangStr = "";
                            }
                            else
                            {
                                // Example with PickFlag off and prices 10.00, 0, 9.80: the markers
                                // are 摘, empty, 查. With PickFlag on, nonzero rows get 摘 only when
                                // pickOnly holds and otherwise keep the empty value set above.
                                if (EirtConfig.PickFlag) //查摘按钮都可以点击的情况
                                {
                                    if (pickOnly) //仅显示查摘中的摘
                                        item.HangStr = "摘";
                                }
                                else
                                {
                                    if (level == 0) //仅买一和卖一显示摘
                                        item.HangStr = "摘";
                                    else         //其余都显示查
                                        item.HangStr = "查";
                                }
                            }
                        }
                        else
                        {
                            // Other markets take a plain IndexBuy label with HangFlag false, and
                            // HangStr keeps the empty value set above.
                            item.HangFlag = false;
                            item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.IndexBuy, level + 1);
                            if (pickOnly)
                            {
                                item.HangFlag = true;
                                if (item.EntrustAmount > 0L)
                                {
                                    item.HangStr = "摘";
                                }
                            }
                        }
                        values.Add(item);
                    }
                    else if (tag == 0)
                    {
                        // Offer rows follow the same market, label and marker rules as bid rows,
                        // using IndexSell and DelistIndexSell labels.
                        if ((GlobalData.marketChangeInfo.currentMarketId == 0x2b6b) || (GlobalData.marketChangeInfo.currentMarketId == 0x2b68))
                        {
                            item.HangFlag = true;
                            if (GlobalData.marketChangeInfo.currentMarketId == 0x2b68)
                            {
                                item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.IndexSell, level + 1);
                            }
                            else if (GlobalData.marketChangeInfo.currentMarketId == 0x2b6b)
                            {
                                item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.DelistIndexSell, level + 1);
                            }
                            //如果委托价为0即“--”，不显示查摘。
                            if (item.EntrustPx == 0M)
                            {
                                item.HangStr = "";
                            }
                            else
                            {
                                if (EirtConfig.PickFlag) //查摘按钮都可以点击的情况
                                {  
                                    if (pickOnly) //仅显示查摘中的摘
                                        item.HangStr = "摘";
                                }
                                else
                                {
                                    if (level == 0) //仅买一和卖一显示摘
                                        item.HangStr = "摘";
                                    else         //其余都显示查
                                        item.HangStr = "查";
                                }
                            }
                        }
                        else
                        {
                            item.HangFlag = false;
                            item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.IndexSell, level + 1);
                            if (pickOnly)
                            {
                                item.HangFlag = true;
                                if (item.EntrustAmount > 0L)
                                {
                                    item.HangStr = "摘";
                                }
                            }
                        }
                        // With reveseSell each new row goes to the front, so five levels come out
                        // with level indexes 4, 3, 2, 1, 0 and the first offer level is the last
                        // row; otherwise rows stay in level order.
                        if (reveseSell)
                        {
                            values.Insert(0, item);
                        }
                        else
                        {
                            values.Add(item);
                        }
                    }
                }
            }
            // On a first call with no previous rows, PreFiveInfos points at the new rows
            // themselves, so each row compares with itself and AmountDiff and PriceDiff come out
            // as 0. The assignment is local to this method, so the caller's empty collection is
            // not filled.
            if ((PreFiveInfos == null) || (PreFiveInfos.Count == 0))
            {
                PreFiveInfos = values;
            }
            // Rows are matched by position and only the overlapping rows are compared and written
            // back; if the new result is longer, its extra rows have no previous row and
            // PreFiveInfos is not grown.
            int length = Math.Min(values.Count, PreFiveInfos.Count);
            // With isfirst set the diff step is skipped, so AmountDiff and PriceDiff keep whatever
            // new T gave them, and those values are still written back below.
            if ((length > 0) && !isfirst)
            {
                for (int num4 = 0; num4 < length; num4++)
                {
                    if (values[num4].EntrustPx != PreFiveInfos[num4].EntrustPx)
                    {
                        values[num4].AmountDiff = 0;
                    }
                    else
                    {
                        // AmountDiff is the change in amount at an unchanged price and 0 when the
                        // price moved. Example: 500 at 10.00 before and 800 at 10.00 now gives
                        // 300; 800 at 10.01 gives 0. Convert.ToInt32 throws OverflowException if
                        // the difference lies outside the int range, and this method does not
                        // catch it.
                        values[num4].AmountDiff = Convert.ToInt32(values[num4].EntrustAmount - PreFiveInfos[num4].EntrustAmount);
                    }
                    // PriceDiff is taken only for the best level. That is index 0 for bids, and
                    // for offers the last row when they are reversed, else index 0.
                    if ((tag == 0 && num4 == (reveseSell ? values.Count - 1 : 0)) || (tag == 1 && num4 == 0))
                    {
                        // Example: a first bid of 10.02 after 10.00 gives a PriceDiff of 0.02;
                        // rows other than the first level keep the PriceDiff from new T.
                        values[num4].PriceDiff = values[num4].EntrustPx - PreFiveInfos[num4].EntrustPx;
                    }
                }
            }
            // Writing the new values into the previous rows is what lets the next call compare
            // against this update; the same PreFiveInfos collection has to be passed again for
            // that to work.
            for (int num6 = 0; num6 < length; num6++)
            {
                PreFiveInfos[num6].EntrustStr = values[num6].EntrustStr;
                PreFiveInfos[num6].AmountDiff = values[num6].AmountDiff;
                PreFiveInfos[num6].EntrustAmount = values[num6].EntrustAmount;
                PreFiveInfos[num6].EntrustCount = values[num6].EntrustCount;
                PreFiveInfos[num6].EntrustIndex = values[num6].EntrustIndex;
                PreFiveInfos[num6].EntrustPx = values[num6].EntrustPx;
                PreFiveInfos[num6].PriceDiff = values[num6].PriceDiff;
                PreFiveInfos[num6].HangStr = values[num6].HangStr;
                PreFiveInfos[num6].HangFlag = values[num6].HangFlag;
            }
            return values;
        }

        /// <summary>
        /// Updates one side of the book in place and returns the same collection, so anything
        /// holding it keeps one instance across updates. Only EntrustPx and EntrustAmount are
        /// written; labels, markers and diffs are left as they are, and rows stay in level order
        /// with no reversal.
        /// </summary>
        public ObservableCollection<T> copy<T>(List<BidOfferInfo> fiveInfos, ObservableCollection<T> PreFiveInfos) where T : EntrustInfo, new()
        {
            lock (FiveInfoObj)
            {
                // A null target gets a new collection, which is then what the caller receives and
                // needs to keep.
                if (PreFiveInfos == null)
                {
                    PreFiveInfos = new ObservableCollection<T>();
                }

                // A null source empties the book rather than leaving stale levels.
                if (fiveInfos == null)
                {
                    PreFiveInfos.Clear();
                    return PreFiveInfos;
                }

                var sourceInfos = fiveInfos;
                var displayGear = GetConfiguredGear();
                // An empty source is replaced by a local list of displayGear default entries, so
                // the book shows that many blank levels; unlike the longer overloads, the caller's
                // list is left unchanged.
                if (fiveInfos.Count == 0)
                {
                    sourceInfos = new List<BidOfferInfo>(displayGear);
                    for (var i = 0; i < displayGear; i++)
                    {
                        sourceInfos.Add(new BidOfferInfo());
                    }
                }

                // Example: a source of 10 levels, a gear count of 5 and a target holding 3 rows:
                // rows 0 to 2 are updated and two rows are added, giving 5.
                var count = Math.Min(sourceInfos.Count, displayGear);
                for (var level = 0; level < count; level++)
                {
                    if (level < PreFiveInfos.Count)
                    {
                        PreFiveInfos[level].EntrustPx = sourceInfos[level].Price;
                        PreFiveInfos[level].EntrustAmount = sourceInfos[level].Amount;
                        continue;
                    }

                    var item = new T();
                    item.EntrustPx = sourceInfos[level].Price;
                    item.EntrustAmount = sourceInfos[level].Amount;
                    PreFiveInfos.Add(item);
                }

                // Trims rows past the shown depth. Example: a target of 5 rows and a new depth of
                // 3 removes the last two rows, from the end.
                while (PreFiveInfos.Count > count)
                {
                    PreFiveInfos.RemoveAt(PreFiveInfos.Count - 1);
                }
                return PreFiveInfos;
            }
        }
        /// <summary>
        /// Converts a trade list into display rows with direction text and a price-move flag; rows
        /// come out in reverse of the input order.
        /// </summary>
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions, decimal perLotShare)
        {
            ObservableCollection<TransactionInfo> values = new ObservableCollection<TransactionInfo>();
            if (transactions != null)
            {
                for (int i = 0; i < transactions.Count; i++)
                {
                    Transaction transaction = transactions[i];
                    TransactionInfo item = new TransactionInfo();
                    item.BusinessAmount = transaction.businessAmount;
                    item.BusinessDirection = transaction.businessDirection;
                    item.BusinessTime = transaction.businessTime;
                    item.HqPrice = transaction.hqPx;
                    // Directions 0 and 1 map to the first two BS_Dic entries; any other direction
                    // leaves BusinessDictStr unset.
                    if (transaction.businessDirection == 0)
                    {
                        item.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                    }
                    else if (transaction.businessDirection == 1)
                    {
                        item.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                    }
                    // Inserting at the front reverses the list, so the last transaction in the
                    // input becomes row 0.
                    values.Insert(0, item);
                }
                // Each row is flagged against the row above it in the reversed order, and row 0 is
                // always 0. Example: prices 10.00, 10.20, 10.10 in row order give flags 0, 1, -1.
                for (int j = 0; j < values.Count; j++)
                {
                    TransactionInfo info = values[j];
                    info.PriceChgFlag = 0;
                    if (j > 0)
                    {
                        if (values[j].HqPrice > values[j - 1].HqPrice)
                        {
                            info.PriceChgFlag = 1;
                        }
                        else if (values[j].HqPrice < values[j - 1].HqPrice)
                        {
                            info.PriceChgFlag = -1;
                        }
                        else
                        {
                            info.PriceChgFlag = 0;
                        }
                    }
                }
            }
            return values;
        }


        /// <summary>
        /// Returns the FinanceName of the first market whose FinanceMic equals the code, or null
        /// when none matches.
        /// </summary>
        public String GetMarketName(String MarketCode)
        {
            return allmarketList.Where(q => q.FinanceMic == MarketCode).Select(q => q.FinanceName).FirstOrDefault();
        }

        /// <summary>
        /// Plate dictionary exposed through AllplateDic; ClearData empties whichever dictionary is
        /// current, in place.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> allplateDic = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> AllplateDic
        {
            get
            {
                return this.allplateDic;
            }
            set
            {
                this.allplateDic = value;
            }
        }

        /// <summary>
        /// Starts as an empty collection; whatever is later assigned through the setter is what
        /// ClearData empties.
        /// </summary>
        private ObservableCollection<Stock> allstockInfoList = new ObservableCollection<Stock>();
        public ObservableCollection<Stock> AllstockInfoList
        {
            get
            {
                return this.allstockInfoList;
            }
            set
            {
                this.allstockInfoList = value;
            }
        }

        /// <summary>
        /// Handler for QuoteService.OninitComplete. Reads goods_code and goods_name from each row
        /// and, for names of at least 21 characters, writes the name onto the first matching stock
        /// found across allmarketStockList. It returns true for every table it finishes.
        /// </summary>
        private bool InitName(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                bool isFind = false;
                String prodCode = dr["goods_code"].ToString();
                String prodName = dr["goods_name"].ToString();
                // Example: a 25-character name is applied, while a 20-character name is ignored
                // and the stock keeps its current name.
                if (prodName.Length >= 21)
                {
                    // The search stops at the first stock whose ProdCode matches, so if one code
                    // appears in several market lists only the first one met is renamed; the
                    // dictionary's enumeration order decides which that is.
                    foreach (var stockSnapShot in allmarketStockList)
                    {
                        foreach (Stock stock in stockSnapShot.Value)
                        {
                            if (stock.ProdCode == prodCode)
                            {
                                stock.ProdName = prodName;
                                isFind = true;
                                break;
                            }
                        }

                        // The inner break leaves only the stock loop; this check carries the match
                        // out of the market loop.
                        if (isFind)
                        {
                            break;
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Variant of the longer overload that picks the pick-enabled layout from
        /// Database.CurMainMenuID instead of the current market id. Diff calculation, write-back
        /// and first-call behaviour match that overload.
        /// </summary>
        public ObservableCollection<T> copy<T>(List<BidOfferInfo> fiveInfos, int tag, ObservableCollection<T> PreFiveInfos, bool isfirst = false, bool reveseSell = true) where T : EntrustInfo, new()
        {
            ObservableCollection<T> values = new ObservableCollection<T>();
            if (fiveInfos != null)
            {
                // Pads the caller's empty list in place with five default entries, as the longer
                // overload does.
                if (fiveInfos.Count == 0)
                {
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                }
                var displayGear = GetConfiguredGear();
                int count = Math.Min(fiveInfos.Count, displayGear);
                for (int level = 0; level < count; level++)
                {
                    T item = new T();
                    item.EntrustPx = fiveInfos[level].Price;
                    item.EntrustIndex = level;
                    item.EntrustAmount = fiveInfos[level].Amount;
                    if (tag == 1)
                    {
                        // Only when the main menu id is 0x2b6a do rows get HangFlag,
                        // DelistIndexBuy labels and markers; here PickFlag puts 摘 on every
                        // nonzero-priced row, and without it row 0 gets 摘 and the rest 查. Example
                        // with PickFlag on and prices 10.00, 0, 9.80: 摘, empty, 摘.
                        if (Database.CurMainMenuID == 0x2b6a)
                        {
                            item.HangFlag = true;
                            item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.DelistIndexBuy, level + 1);
                            if (item.EntrustPx == 0)
                            {
                                item.HangStr = "";
                            }
                            else
                            {
                                if (EirtConfig.PickFlag) //查摘按钮都可以点击的情况
                                {
                                    item.HangStr = "摘";
                                }
                                else
                                {
                                    if (level == 0) //仅买一和卖一显示摘
                                        item.HangStr = "摘";
                                    else         //其余都显示查
                                        item.HangStr = "查";
                                }
                            }
                        }
                        else
                        {
                            // Other menus get the plain IndexBuy label; HangStr is not assigned
                            // and keeps its value from new T.
                            item.HangFlag = false;
                            item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.IndexBuy, level + 1);
                        }

                        values.Add(item);
                    }
                    else if (tag == 0)
                    {
                        // Offer rows use the same menu rule with DelistIndexSell and IndexSell
                        // labels.
                        if (Database.CurMainMenuID == 0x2b6a)
                        {
                            item.HangFlag = true;
                            item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.DelistIndexSell, level + 1);
                            if (item.EntrustPx == 0)
                            {
                                item.HangStr = "";
                            }
                            else
                            {
                                if (EirtConfig.PickFlag) //查摘按钮都可以点击的情况
                                {
                                    item.HangStr = "摘";
                                }
                                else
                                {
                                    if (level == 0) //仅买一和卖一显示摘
                                        item.HangStr = "摘";
                                    else         //其余都显示查
                                        item.HangStr = "查";
                                }
                            }
                        }
                        else
                        {
                            item.HangFlag = false;
                            item.EntrustStr = SdkConnection.Instance.GetIndexText(SdkConnection.Instance.IndexSell, level + 1);
                        }
                        // Reversed offers put the first level last, which is why the PriceDiff
                        // check below targets values.Count - 1.
                        if (reveseSell)
                        {
                            values.Insert(0, item);
                        }
                        else
                        {
                            values.Add(item);
                        }
                    }

                }
            }
            // Same first-call rule: the new rows become their own baseline, so the diffs are 0 and
            // the caller's empty collection stays empty.
            if ((PreFiveInfos == null) || (PreFiveInfos.Count == 0))
            {
                PreFiveInfos = values;
            }
            int length = Math.Min(values.Count, PreFiveInfos.Count);//更新上次数据
            if ((length > 0) && !isfirst)
            {
                for (int num4 = 0; num4 < length; num4++)
                {
                    if (values[num4].EntrustPx != PreFiveInfos[num4].EntrustPx)
                    {
                        values[num4].AmountDiff = 0;
                    }
                    else
                    {
                        // AmountDiff counts only when the price in that row is unchanged; the same
                        // int conversion limit applies as in the longer overload.
                        values[num4].AmountDiff = Convert.ToInt32(values[num4].EntrustAmount - PreFiveInfos[num4].EntrustAmount);
                    }
                    // The best offer is the last row when offers are reversed, else row 0.
                    if ((tag == 0 && num4 == (reveseSell ? values.Count - 1 : 0)) || (tag == 1 && num4 == 0))
                    {
                        values[num4].PriceDiff = values[num4].EntrustPx - PreFiveInfos[num4].EntrustPx;
                    }
                }
            }
            // Stores this update in the previous rows so the next call can diff against it.
            for (int num6 = 0; num6 < length; num6++)
            {
                PreFiveInfos[num6].EntrustStr = values[num6].EntrustStr;
                PreFiveInfos[num6].AmountDiff = values[num6].AmountDiff;
                PreFiveInfos[num6].EntrustAmount = values[num6].EntrustAmount;
                PreFiveInfos[num6].EntrustCount = values[num6].EntrustCount;
                PreFiveInfos[num6].EntrustIndex = values[num6].EntrustIndex;
                PreFiveInfos[num6].EntrustPx = values[num6].EntrustPx;
                PreFiveInfos[num6].PriceDiff = values[num6].PriceDiff;
                PreFiveInfos[num6].HangStr = values[num6].HangStr;
                PreFiveInfos[num6].HangFlag = values[num6].HangFlag;
            }
            return values;
        }

        /// <summary>
        /// Same conversion as the two-argument transaction copy: rows reversed from the input, each
        /// flagged 1, -1 or 0 against the row above, with row 0 always 0.
        /// </summary>
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions)
        {
            ObservableCollection<TransactionInfo> values = new ObservableCollection<TransactionInfo>();
            if (transactions != null)
            {
                for (int i = 0; i < transactions.Count; i++)
                {
                    Transaction transaction = transactions[i];
                    TransactionInfo item = new TransactionInfo();
                    item.BusinessAmount = transaction.businessAmount;
                    item.BusinessDirection = transaction.businessDirection;
                    item.BusinessTime = transaction.businessTime;
                    item.HqPrice = transaction.hqPx;
                    if (transaction.businessDirection == 0)
                    {
                        item.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                    }
                    else if (transaction.businessDirection == 1)
                    {
                        item.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                    }
                    values.Insert(0, item);
                }
                for (int j = 0; j < values.Count; j++)
                {
                    TransactionInfo info = values[j];
                    info.PriceChgFlag = 0;
                    if (j > 0)
                    {
                        if (values[j].HqPrice > values[j - 1].HqPrice)
                        {
                            info.PriceChgFlag = 1;
                        }
                        else if (values[j].HqPrice < values[j - 1].HqPrice)
                        {
                            info.PriceChgFlag = -1;
                        }
                        else
                        {
                            info.PriceChgFlag = 0;
                        }
                    }
                }
            }
            return values;
        }

    }
}
