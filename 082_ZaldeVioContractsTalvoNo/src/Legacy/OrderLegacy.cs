/*
 * XML order inside a before-route request: the raw string and int attributes are kept as read, and
 * typed views of sale type, pod types and statuses are computed on each get. The saleStatus and
 * trackSaleStatus integers each hold both sale and production status bits, which are split by
 * masking with each enum's combined flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
	public class OrderLegacy
	{
		[XmlAttribute("orderKey")]
		public string OrderKey { get; set; }

		[XmlAttribute("subOrderId")]
		public int SubOrderId { get; set; }

		[XmlAttribute("major")]
		public int Major { get; set; }

		[XmlAttribute("minor")]
		public int Minor { get; set; }

		[XmlAttribute("posSource")]
		public string PosSource { get; set; }

		[XmlAttribute("tenderPos")]
		public string TenderPos { get; set; }

		/// <summary>
		/// Both status attributes are omitted from the output when 0 and read as 0 when absent.
		/// </summary>
		[XmlAttribute("trackSaleStatus")]
		[DefaultValue(0)]
		public int TrackSaleAndProductionOrderStatus { get; set; }

		[XmlAttribute("saleStatus")]
		[DefaultValue(0)]
		public int SaleAndProductionOrderStatus { get; set; }

		[XmlAttribute("podType")]
		public int PodTypeLegacy { get; set; }

		[XmlAttribute("remPodType")]
		public int RemPodTypeLegacy { get; set; }

		[XmlAttribute("saleType")]
		public string SaleTypeLegacy { get; set; }

		[XmlAttribute("tableTagId")]
		public string TableTagId { get; set; }

		[XmlAttribute("routedQueues")]
		public string RoutedQueues { get; set; }

		[XmlArray("Items")]
		[XmlArrayItem("Item")]
		public List<ItemLegacy> Items { get; set; }

		public SaleType SaleType
		{
			get
			{
				SaleType enumValue;
				// Parsing is case-sensitive; a null, empty or unrecognized saleType falls back to
				// SaleType.Eat, while a numeric string such as "2" parses to that value even if no
				// member matches it.
				if (!System.Enum.TryParse(SaleTypeLegacy, out enumValue))
				{
					enumValue = SaleType.Eat;
				}
				return enumValue;
			}
		}

		public PodType PodType
		{
			// A plain cast, so any integer passes through unchanged whether or not PodType defines
			// it.
			get { return (PodType)PodTypeLegacy; }
		}

		public PodType RemPodType
		{
			get { return (PodType)RemPodTypeLegacy; }
		}

		public SaleStatus SaleStatus
		{
			// This uses the same integer as ProductionStatus below, and each getter keeps only its
			// own enum's bits.
			get { return (SaleStatus)SaleAndProductionOrderStatus & SaleStatus.AllSaleStatuses; }
		}

		public SaleStatus TrackSaleStatus
		{
			get { return (SaleStatus)TrackSaleAndProductionOrderStatus & SaleStatus.AllSaleStatuses; }
		}

		public ProductionOrderStatus ProductionStatus
		{
			get { return (ProductionOrderStatus)SaleAndProductionOrderStatus & ProductionOrderStatus.AllProductionOrderStatuses; }
		}

		public ProductionOrderStatus TrackProductionStatus
		{
			get { return (ProductionOrderStatus)TrackSaleAndProductionOrderStatus & ProductionOrderStatus.AllProductionOrderStatuses; }
		}

		public OrderLegacy()
		{
			Items = new List<ItemLegacy>();
		}
	}
}
