/*
 * XML shape of a before-route hook request, with string attributes on the root and order and
 * parameter elements; a typed destination type is parsed from the string on each read.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
  [XmlRoot("BeforeRouteHookRequest")]
  public class BeforeRouteHookRequestLegacy
  {
	[XmlAttribute("destination")]
	public string Destination { get; set; }

	[XmlAttribute("destinationType")]
	public string DestinationTypeLegacy { get; set; }

	[XmlAttribute("originator")]
	public string Originator { get; set; }

	[XmlElement("Order")]
	public OrderLegacy Order { get; set; }

	[XmlElement("Parameters")]
	public ParametersLegacy Parameters { get; set; }

	public DestinationType DestinationType
	{
	  get
	  {
		DestinationType destinationType;
		// Parsing ignores case, so "production" and "Production" match the same member; a null or
		// unknown string leaves the enum's zero value.
		System.Enum.TryParse(DestinationTypeLegacy, true, out destinationType);

		return destinationType;
	  }
	}


	[XmlAttribute("businessDay")]
	public string BusinessDay { get; set; }

	/// <summary>
	/// Parameters stays non-null even when the XML has no Parameters element.
	/// </summary>
	public BeforeRouteHookRequestLegacy()
	{
	  Parameters = new ParametersLegacy();
	}
  }
}
