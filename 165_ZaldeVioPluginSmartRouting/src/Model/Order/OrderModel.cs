/*
 * Persisted state of one order: its timing milestones, routing flags and protein items, stored
 * under the document id Orders/ plus the order key. Items are created through AddProteins, which
 * numbers them from LastSubOrderId and hands each the current highest Lanrarel time. Changing
 * HighestLanrarelTime, directly or through UpdateProteinCookTime, pushes the new value to every
 * item already in the list. Several flags are derived from nullable timestamps, so setting the
 * timestamp is what marks a stage as started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.SmartRouting.Extensions;

namespace ZaldeVio.Plugin.SmartRouting.Model.Order
{
    [Entity]
    public class OrderModel
    {
        public const string DocumentPrefix = "Orders/";
        private int _highestLanrarelTime;
        private string _posSourceComputedFromOrderKey;

        public string OrderKey { get; set; }

        public string StoreArea { get; set; }

        public DateTime ModelCreationTimeUtc { get; set; }

        public DateTime? ProductionStartTime { get; set; }

        public DateTime? FirstHighestCooktimeProteinStartTime { get; set; }

        public bool ProductionHasStarted { get { return ProductionStartTime.HasValue; } }

        public int HighestLanrarelTime
        {
            get { return _highestLanrarelTime; }

            // Each item already in ProteinList gets UpdateOnHighestTimeChange with the new value,
            // so assigning even an unchanged value resends it to all items.
            set
            {
                _highestLanrarelTime = value;
                if (ProteinList.Count > 0) ProteinList.ForEach(a => a.UpdateOnHighestTimeChange(HighestLanrarelTime));
            }
        }

        /// <summary>
        /// Falls back to HighestRegularTime when no positive Lanrarel time is set or Lanrarel was stopped;
        /// e.g. Lanrarel 0 and regular 300 gives 300.
        /// </summary>
        [IgnoreDataMember]
        public int CurrentHighestTime { get { return HighestLanrarelTime <= 0 || WasLanrarelStopped ? HighestRegularTime : HighestLanrarelTime; } }

        public int HighestRegularTime { get; set; }

        public bool HasDraviDexItem { get; set; }

        public bool IsLanrarel { get; set; }

        /// <summary>
        /// Stays true after Lanrarel is stopped even when HasDraviDexItem has been cleared.
        /// </summary>
        [IgnoreDataMember]
        public bool HasOrHadDraviDexItem { get { return HasDraviDexItem || WasLanrarelStopped; } }

        public bool HasAppliedProteinAdjustments { get; set; }

        public DateTime OrderCreatedTime { get; set; }

        public List<Protein> ProteinList { get; set; }

        /// <summary>
        /// Item numbering counter: AddProteins increments it before each use, so a new order's
        /// items get 1, 2, 3 and later additions continue from the last number.
        /// </summary>
        public int LastSubOrderId { get; set; }

        public bool ShouldRemoveLanrarelProducts { get; set; }

        public bool WasLanrarelStopped { get; set; }

        public bool ServedInProduction { get; set; }

        public bool HasRetrievedOrderDataFromStoreArea { get; set; }

        public string TagId { get; set; }

        public string TableId { get; set; }

        public bool IsTableLocatorTrackStarted { get; set; }

        public bool IsTableLocatorTrackFinished { get; set; }

        public bool IsDeliverEarlyServed { get; set; }

        public bool GlobalServedOnGrillMonitor { get; set; }

        public List<LanrarelDressGroup> LanrarelDressGroups { get; set; }

        [IgnoreDataMember]
        public string[] MonitorSides
        {
            get
            {
                // Computed on every read from the current items, with repeated sides removed.
                var monitorSides = ProteinList.Select(a => a.MonitorSide).DistinctBy(a => a);

                return monitorSides.ToArray();
            }
        }

        /// <summary>
        /// E.g. order key K1 is stored as Orders/K1.
        /// </summary>
        [PersistenceKey]
        public string DocumentId { get { return DocumentPrefix + OrderKey; } }

        public bool IsVoided { get; set; }

        public bool ShouldResetLanrarel { get; set; }

        public int LanrarelResetQty { get; set; }

        public bool LanrarelOrderReady { get; set; }

        public Dictionary<string, bool> RoutedItemsToProduction { get; set; }

        public bool RegularOrderCanBeGlobalServed { get; set; }

        public HashSet<string> DeliverEarlySubOrderIds { get; set; }

        public bool DressHasStarted { get { return DressReleaseTime.HasValue; } }

        public bool FirstHighestCooktimeProteinStartTimeIsSet { get { return FirstHighestCooktimeProteinStartTime.HasValue; } }

        public DateTime? DressReleaseTime { get; set; }

        public string PosSourceComputedFromOrderKey
        {
            get
            {
                // Computed lazily from the text before the first colon, e.g. POS1:42 gives POS1
                // and a key without a colon gives the whole key. Once cached it is not recomputed
                // if OrderKey changes, and it stays null while OrderKey is blank.
                if (string.IsNullOrWhiteSpace(_posSourceComputedFromOrderKey) && !string.IsNullOrWhiteSpace(OrderKey))
                {
                    _posSourceComputedFromOrderKey = OrderKey.Split(':')[0];
                }

                return _posSourceComputedFromOrderKey;
            }
        }

        /// <summary>
        /// LanrarelDressGroups is not initialized here and stays null until assigned.
        /// </summary>
        public OrderModel()
        {
            ProteinList = new List<Protein>();
            ModelCreationTimeUtc = DateTime.UtcNow;
            DeliverEarlySubOrderIds = new HashSet<string>();
            RoutedItemsToProduction = new Dictionary<string, bool>();
        }

        public void UpdateProteinCookTime(int code, int adjustment)
        {
            // Adjusts every item with this code, then recomputes HighestLanrarelTime from all items,
            // which also pushes the new maximum to each item.
            ProteinList.Where(a => a.Code == code).Each(a => a.ProteinCookTimeAdjustment = adjustment);
            // The guard skips the recompute for an empty list, where Max would throw, so
            // HighestLanrarelTime keeps its value.
            if (ProteinList.Any())
                HighestLanrarelTime = ProteinList.Max(a => a.CookTime);
        }

        public IList<Protein> AddProteins(int code, int quantity, int baseCookTime, int proteinCookTime, string segment = null, LanrarelDressGroup dressGroup = null, string proteinType = null, int lanrarelItemIndex = 0)
        {
            // ToList forces the items to be built exactly once; enumerating the lazy query again
            // would bump LastSubOrderId again. E.g. LastSubOrderId 4 and quantity 2 give items 5
            // and 6 with keys K_5 and K_6, while quantity 0 returns an empty list and leaves the
            // counter unchanged.
            var proteins = Enumerable.Range(1, quantity).Select(_ =>
            {
                var itemNumber = ++LastSubOrderId;

                var protein = new Protein
                {
                    Code = code,
                    SubOrderId = itemNumber,
                    BaseCookTime = baseCookTime,
                    ProteinCookTime = proteinCookTime,
                    FullSubOrderKey = "{0}_{1}".Fmt(OrderKey, itemNumber),
                    Segment = segment,
                    LanrarelDressGroup = dressGroup,
                    ProteinType = proteinType,
                    LanrarelItemIndex = lanrarelItemIndex
                };
                // New items need the current highest time because the HighestLanrarelTime setter only
                // updates items already in the list.
                protein.UpdateOnHighestTimeChange(HighestLanrarelTime);

                return protein;
            }).ToList();


            ProteinList.AddRange(proteins);

            return proteins;
        }
    }
}
