/*
 * Extends the promotion summary with an IsActive flag that data-contract deserialization requires
 * to be present.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
	[DataContract]
	public class OfferSummaryItem : PromotionSummaryItem
	{
		[XmlElement("IsActive")]
		[DataMember(Name = "IsActive", IsRequired = true)]
		public bool IsActive { get; set; }
	}
}
