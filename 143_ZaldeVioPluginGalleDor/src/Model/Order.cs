/*
 * Holds one order's proteins for a monitor node and derives from them the values that routing and
 * display need. The constructor validates its input, copies the proteins, unblocks and flags those
 * with the highest smart-routing cooking time, and counts the cells to place, overall and per
 * segment. Most views keep only proteins whose monitor side is blank or equal to NodeName. These
 * views are recomputed on each access, while HighestCookTime and the cell counts are fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.GalleDor.Model {

    [DataContract]
    public class Order {
        public const string FakePrefix = "FAKE_";

        private const string NoSegmentKey = "no segmentation";

        public Order() {
            Proteins = new List<Protein>();
        }

        /// <summary>
        /// Throws ArgumentException for a blank orderKey or for a null or empty protein collection.
        /// NodeName is assigned before those checks.
        /// </summary>
        public Order(string orderKey, DateTime startDate, ICollection<Protein> proteins, string nodeName, string posSource,
                     int major, int minor, bool isFake = false) : this() {
            NodeName = nodeName;

            if (string.IsNullOrWhiteSpace(orderKey))
                throw new ArgumentException("Required parameter", "orderKey");

            if (proteins == null || !proteins.Any())
                throw new ArgumentException("Impossible to create an Order without proteins, specify at least one");

            OrderKey = orderKey;
            StartDate = startDate;
            PosSource = posSource;
            Major = major;
            Minor = minor;
            OrderPos = OrderHelper.GetOrderPosFromOrderKey(orderKey);

            Proteins.AddRange(proteins);
            // Must run after AddRange, because it reads Proteins rather than the proteins
            // argument.
            UnblockProteinsWithHighestCookingTime();

            // Number of cells to place
            RequiredCells = proteins.Count;
            // Counts proteins per Segment and files a null segment under NoSegmentKey. For
            // segments A, A and null the result is {A: 2, no segmentation: 1}.
            RequiredSegmentCells = proteins.GroupBy(protein => protein.Segment)
                .ToDictionary(groupedSegment => groupedSegment.Key ?? NoSegmentKey, groupedSegment => groupedSegment.Count());

            // The checks above guarantee at least one protein, so Max cannot fail here. With
            // cooking times 300, 300 and 120 this is 300, and the next step flags both proteins
            // that have 300.
            HighestCookTime = Proteins.Max(p => p.SmartRoutingCookingTime);

            Proteins.Where(a=>a.SmartRoutingCookingTime == HighestCookTime).ToList()
                    .ForEach(a=>{a.IsHighestCookTime = true;}); 
           
            
            // The constructor sets OrderReference only for fake orders; otherwise it is left null.
            if (isFake) {
                OrderReference = "XX-XX";
            }
        }

        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public string NodeName { get; set; }

        [DataMember]
        public bool FirstOrder { get; set; }

        [DataMember]
        public string OrderReference { get; private set; }

        [DataMember]
        public int Major { get; set; }

        [DataMember]
        public int Minor { get; set; }

        [DataMember]
        public string PosSource { get; set; }

        [DataMember]
        public string OrderPos { get; set; }

        [DataMember]
        public List<Protein> Proteins { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public int HighestCookTime { get; private set; }

        [DataMember]
        public string RecallerPos { get; set; }

        [DataMember]
        public PodType RecallerPodType { get; set; }

        [DataMember]
        public PodType RecallerRemPodType { get; set; }

        // Number of items in the order to place (= proteins count)
        [DataMember]
        public int RequiredCells { get; set; }

        /// <summary>
        /// Fixed at construction; it is not updated when Proteins changes later.
        /// </summary>
        [DataMember]
        public Dictionary<string, int> RequiredSegmentCells { get; set; }

        [IgnoreDataMember]
        public IEnumerable<Protein> PendingProteins {
            get {
                var proteins = ProteinsInMonitor;
                return proteins == null ? null : proteins.Where(protein => protein.IsPending);
            }
        }

        [IgnoreDataMember]
        public bool HasProteinsWaitingOrBlocked {
            get {
                return OrderedProteins.Any(protein => protein.IsPending);
            }
        }

        /// <summary>
        /// Sorts this node's proteins by cooking time, highest first, then by name. Because it is a
        /// DataMember, serialization enumerates it at that moment.
        /// </summary>
        [DataMember]
        public IEnumerable<Protein> OrderedProteins {
            get {
                return ProteinsInMonitor.OrderByDescending(protein => protein.SmartRoutingCookingTime).ThenBy(protein => protein.Name);
            }
        }

        [DataMember]
        public IEnumerable<Protein> OrderedProteinsFromAllMonitors {
            get {
                return Proteins.OrderByDescending(protein => protein.SmartRoutingCookingTime).ThenBy(protein => protein.Name);
            }
        }

        /// <summary>
        /// With NodeName L and protein sides L, R and empty, the first and last proteins are kept.
        /// </summary>
        [DataMember]
        public IEnumerable<Protein> ProteinsInMonitor {
            get {
                return Proteins.Where(p => string.IsNullOrWhiteSpace(p.MonitorSide) || p.MonitorSide == NodeName);
            }
        }

        /// <summary>
        /// All returns true on an empty sequence. So an order with no proteins on this node counts
        /// as not placed and not started, and HasStarted is false.
        /// </summary>
        [IgnoreDataMember]
        public bool HasntPlaced {
            get {
                return OrderedProteins.All(p => p.IsPending);
            }
        }

        [IgnoreDataMember]
        public bool HasntStarted {
            get {
                return OrderedProteins.All(p => p.IsPending || p.IsPlaced);
            }
        }

        [IgnoreDataMember]
        public bool HasStarted {
            get {
                return !HasntStarted;
            }
        }

        public void SetRecallerData(string recallerPos, PodType recallerPodType, PodType recallerRemPodType) {
            RecallerPos = recallerPos;
            RecallerPodType = recallerPodType;
            RecallerRemPodType = recallerRemPodType;
        }

        /// <summary>
        /// Collects the proteins tied for the highest cooking time, marks them NotBlocked, then
        /// calls UnblockProtein on each. Max is recomputed for every element and never runs on an
        /// empty list. Because BlockStatus is already NotBlocked, UnblockProtein takes its first
        /// branch and sets Status to Waiting for any protein that still reports IsBlocked.
        /// </summary>
        public void UnblockProteinsWithHighestCookingTime() {
            var proteins = Proteins.Where(protein => protein.SmartRoutingCookingTime == Proteins.Max(p => p.SmartRoutingCookingTime)).ToList();
            proteins.Each(protein => protein.BlockStatus = ProteinBlockStatus.NotBlocked);
            proteins.Each(protein => UnblockProtein(protein.Key));
        }

        public Protein FindProtein(string proteinKey) {
            return Proteins.FirstOrDefault(protein => protein.Key == proteinKey);
        }

        public void UnselectProteins() {
            OrderedProteins.Each(protein => protein.Selected = false);
        }

        /// <summary>
        /// Clears the selection only on this node's proteins, then selects the given one. A null
        /// protein throws after the clearing.
        /// </summary>
        public void SelectProtein(Protein protein) {
            UnselectProteins();
            protein.Selected = true;
        }

        /// <summary>
        /// Acts only on the first protein with this key that reports IsBlocked. NotBlocked and
        /// Unblockable become NotBlocked with Status Waiting. BlockedByCookTime becomes
        /// UnblockedByCookTime without touching Status.
        /// </summary>
        internal void UnblockProtein(string proteinKey) {
            var protein = Proteins.FirstOrDefault(p => p.Key == proteinKey && p.IsBlocked);
            if (protein == null) return;

            switch (protein.BlockStatus) {
                
                case ProteinBlockStatus.NotBlocked:
                case ProteinBlockStatus.Unblockable:
                    protein.BlockStatus = ProteinBlockStatus.NotBlocked;
                    protein.Status = ProteinStatus.Waiting;
                    break;
                case ProteinBlockStatus.BlockedByCookTime:
                    protein.BlockStatus = ProteinBlockStatus.UnblockedByCookTime;
                    break;
                case ProteinBlockStatus.UnblockedByCookTime:
                    break;
            }
        }

        /// <summary>
        /// First looks at the proteins tied for the highest cooking time across all monitors. If
        /// any of them is pending or canceled, it returns their distinct types, or an empty list
        /// when one belongs to another node. Otherwise it returns the distinct types of placeable
        /// proteins on this node. Example: beef at 300 pending, chicken at 300 placed and fish at
        /// 120 yield beef and chicken.
        /// </summary>
        public List<string> GetPendingProteinTypes() {
            var orderedProteinsByCookingTime =
                Proteins.OrderByDescending(p => p.SmartRoutingCookingTime).GroupBy(p => p.SmartRoutingCookingTime).FirstOrDefault()?.ToList() ??
                new List<Protein>();

            if (orderedProteinsByCookingTime.Any(p => p.IsPending || p.IsCanceled)) {
                if (orderedProteinsByCookingTime.Any(p => !string.IsNullOrWhiteSpace(p.MonitorSide) && p.MonitorSide != NodeName)) {
                    return new List<string>();
                }
                return orderedProteinsByCookingTime.Select(p => p.ProteinType).Distinct().ToList();
            }

            return OrderedProteins.Where(p => p.IsPlaceable).Select(p => p.ProteinType).Distinct().ToList();
        }

        /// <summary>
        /// Produces, for example, K1 [3 protein] Beef:2, Fish:1.
        /// </summary>
        public override string ToString() {
            return string.Format("{0} [{1} protein] {2}", OrderKey, Proteins.Count,
                         string.Join(", ", Proteins.GroupBy(p => p.ProteinType).Select(group => group.Key + ":" + group.ToList().Count)));
        }
    }
}
