/*
 * Maps an Event XML document for XmlSerializer: type and name attributes on the root, plus a
 * PromotionErrorPopup child whose elements give the error key, the deal texts and the ids. String
 * elements missing from the XML leave their fields null.
 */
namespace SYROTO.NewPOS.Events
{
    [System.Xml.Serialization.XmlRoot(ElementName = "Event")]
	public class PromotionErrorPopupEventArgs
	{
		[System.Xml.Serialization.XmlAttribute(AttributeName = "type")]
		public string Type;

		[System.Xml.Serialization.XmlAttribute(AttributeName = "name")]
		public string Name;

		[System.Xml.Serialization.XmlElement(ElementName = "PromotionErrorPopup")]
		public PromotionErrorPopup PromotionErrorPopup;
	}

	public class PromotionErrorPopup
	{
		/// <summary>
		/// ErrorDescription text is read as an I18NKeys value, while the other fields stay plain
		/// strings, including ShowMorePromotionsButton.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName = "ErrorDescription", Type = typeof(SYROTO.Common.Constants.I18NKeys))]
		public SYROTO.Common.Constants.I18NKeys ErrorDescription;
		
		[System.Xml.Serialization.XmlElement(ElementName = "DealName")]
		public string DealName;

		[System.Xml.Serialization.XmlElement(ElementName = "ShortDescription")]
		public string ShortDescription;

		[System.Xml.Serialization.XmlElement(ElementName = "LongDescription")]
		public string LongDescription;

		[System.Xml.Serialization.XmlElement(ElementName = "PromotionId")]
		public string PromotionId;

		[System.Xml.Serialization.XmlElement(ElementName = "OfferId")]
		public string OfferId;

		[System.Xml.Serialization.XmlElement(ElementName = "ShowMorePromotionsButton")]
		public string ShowMorePromotionsButton;
	}
}
