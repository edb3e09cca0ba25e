/*
 * XML shape of a before-route hook response: flags and comma-separated strings go in root
 * attributes, alongside a parameter element and optional item filter and dress alert lists; each
 * dress alert is a flat element with a message key, three display times and a bump flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
	[XmlRoot("BeforeRouteHookResponse")]
	public class BeforeRouteHookResponseLegacy
	{
		/// <summary>
		/// These bool attributes carry no DefaultValue, so they are written even when false.
		/// </summary>
		[XmlAttribute("abort")]
		public bool Abort { get; set; }
		[XmlAttribute("resetProductionStartTime")]
		public bool ResetProductionStartTime { get; set; }
		[XmlAttribute("productionStatus")]
		public string ProductionStatus { get; set; }
		//comma separated list of queue simulation names.
		[XmlAttribute("routedAreas")]
		public string RoutedAreas { get; set; }
		[XmlAttribute("subOrderIds")]
		public string SubOrderIds { get; set; }
		[XmlElement("Parameters")]
		public ParametersLegacy Parameters { get; set; }

		/// <summary>
		/// ItemFilters and LanrarelDressAlerts are not created here; they stay null unless set, and a
		/// null list writes no element.
		/// </summary>
		[XmlArray("ItemFilters")]
		[XmlArrayItem("ItemFilter")]
		public List<ItemFilterLegacy> ItemFilters { get; set; }

		[XmlArray("LanrarelDressAlerts")]
		[XmlArrayItem("LanrarelDressAlert")]
		public List<LanrarelDressAlertLegacy> LanrarelDressAlerts { get; set; }

		public BeforeRouteHookResponseLegacy()
		{
			// Parameters is created up front, so a new response writes a Parameters element even
			// when it holds no entries.
			Parameters = new ParametersLegacy();
		}
	}

	public class LanrarelDressAlertLegacy
	{
		[XmlAttribute("messageKey")]
		public string MessageKey { get; set; }

		[XmlAttribute("startDisplayTime")]
		public int StartDisplayTime { get; set; }

		[XmlAttribute("endDisplayTime")]
		public int EndDisplayTime { get; set; }

		[XmlAttribute("displayTime")]
		public int DisplayTime { get; set; }

		[XmlAttribute("removeOnlyOnBump")]
		public bool RemoveOnlyOnBump { get; set; }
	}
}
