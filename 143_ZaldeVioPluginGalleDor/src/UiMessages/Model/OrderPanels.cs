/*
 * Defines the order and protein shapes that the grill-panel and orders-panel messages carry to the
 * UI. Each panel class copies selected fields from a model Order or Protein in its constructor. A
 * null argument returns early and leaves every member at its default, so callers get an empty
 * object instead of an exception. OrderOrdersPanel holds one ProteinOrdersPanel per protein in a
 * fixed sort order. OrderGrillPanel holds ProteinGrillPanel items in the order they come.
 * PlatenDataModel has no constructor and is filled by whoever creates it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages.Model
{
    public class OrderGrillPanel
    {
        [DataMember]
        public string OrderKey { get; set; }
        [DataMember]
        public List<ProteinGrillPanel> Proteins { get; set; }

        public OrderGrillPanel(Order order)
        {
            // A null order, for example when no order is flagged FirstOrder, leaves OrderKey and
            // Proteins null.
            if (order == null)
            {
                return;
            }

            OrderKey = order.OrderKey;
            // order.Proteins must be non-null. Null entries inside it become empty
            // ProteinGrillPanel objects through that constructor's own guard.
            Proteins = order.Proteins.Select(a => new ProteinGrillPanel(a)).ToList();
        }
    }

    /// <summary>
    /// Per-platen status row carried by PlatenControlMessage; its creator sets every member.
    /// </summary>
    public class PlatenDataModel
    {
        [DataMember]
        public string PlatenName { get; set; }
        [DataMember]
        public ZaldeVio.Contracts.TalvoNo.DraviDex.PlatenState PlatenState { get; set; }
        [DataMember]
        public int PlacedProteinCount { get; set; }
    }

    public class ProteinGrillPanel
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public ProteinStatus Status { get; set; }


        public ProteinGrillPanel(Protein protein)
        {
            if (protein == null)
            {
                return;
            }

            Key = protein.Key;
            Status = protein.Status;
        }
    }

    public class OrderOrdersPanel
    {
        [DataMember]
        public string OrderKey { get; set; }
        [DataMember]
        public string OrderReference { get; set; }
        [DataMember]
        public List<ProteinOrdersPanel> OrderedProteins { get; set; }
        [DataMember]
        public bool FirstOrder { get; set; }
		[DataMember]
		public string RecallerPos { get; set; }
		[DataMember]
		public PodType RecallerPodType { get; set; }
		[DataMember]
		public PodType RecallerRemPodType { get; set; }
		[DataMember]
		public string PosSource { get; set; }
        [DataMember]
        public int Major { get; set; }
        [DataMember]
        public int Minor { get; set; }
        [DataMember]
        public string OrderPos { get; set; }

        public OrderOrdersPanel(Order order)
        {
            if (order == null)
            {
                return;
            }

            OrderKey = order.OrderKey;
            OrderReference = order.OrderReference;
            FirstOrder = order.FirstOrder;
            RecallerPos = order.RecallerPos;
            RecallerPodType = order.RecallerPodType;
            RecallerRemPodType = order.RecallerRemPodType;
            PosSource = order.PosSource;
            OrderPos = order.OrderPos;
            Major = order.Major;
            Minor = order.Minor;

            // Sorts by longest SmartRoutingCookingTime first, then by Name ascending; a null
            // protein sorts as time 0 and name "". For example, A=300, B=120, C=300 gives A, C, B.
            OrderedProteins = order.Proteins
                .OrderByDescending(a => a?.SmartRoutingCookingTime ?? 0)
                .ThenBy(a => a?.Name ?? "")
                .Select(a => new ProteinOrdersPanel(a))
                .ToList();
        }
    }

    public class ProteinOrdersPanel
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Selected { get; set; }
        [DataMember]
        public ProteinStatus Status { get; set; }
        [DataMember]
        public bool Selectable { get; set; }

        public ProteinOrdersPanel(Protein protein)
        {
            if (protein == null)
            {
                return;
            }
            Key = protein.Key;
            Selected = protein.Selected;
            Name = protein.Name;
            Status = protein.Status;
            Selectable = protein.Selectable;
        }
    }
}
