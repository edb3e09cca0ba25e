/*
 * Holds promotion barcode entry settings in two forms. PromotionBarcodeEventArgs uses XPath to
 * pull its values from Parameter elements under an Event root, looked up by their name attribute.
 * PromotionBarcodeReaderEventArgs and Promotion are mapped for XmlSerializer from an Event root
 * that has type and name attributes and a Promotion child.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace SYROTO.NewPOS.Events
{
	public class PromotionBarcodeEventArgs : KioskEventArgs
	{
		public string Mode { get; set; }
		public int BarcodeLenght { get; set; }
		public int DigitsLimit { get; set; }
		public IEnumerable<int> ScreenAds { get; set; }
		public bool DisplayKeyPad { get; set; }
		public int MinDigitsLimit { get; set; }

		public PromotionBarcodeEventArgs()
		{

		}

		public PromotionBarcodeEventArgs(XDocument messageXml)
		{
			XElement modeElement = messageXml.XPathSelectElement("/Event/Parameter[@name='Mode']");
			XElement askAdsElement = messageXml.XPathSelectElement("/Event/Parameter[@name='Ads']");
			XElement barcodeLengthElement = messageXml.XPathSelectElement("/Event/Parameter[@name='BarcodeLength']");
			// A value of -1 marks an absent BarcodeLength parameter. A present but unparsable
			// value becomes 0, because TryParse writes 0 on failure.
			int length = -1;
			if (barcodeLengthElement != null)
			{
				int.TryParse(barcodeLengthElement.Attribute("value").Value, out length);
			}
			XElement digitsLimitElement = messageXml.XPathSelectElement("/Event/Parameter[@name='DigitsLimit']");
			int digitsL = 0;
			if (digitsLimitElement != null)
			{
				int.TryParse(digitsLimitElement.Attribute("value").Value, out digitsL);
			}

			// The Ads parameter yields a single number, so ScreenAds ends with zero or one entry.
			List<int> ads = new List<int>();
			if (askAdsElement != null)
			{
				ads.Add(int.Parse(askAdsElement.Attribute("value").Value));
			}

			// The keypad flag comes from the DisplayKeyPadAlNum parameter and stays false unless
			// its value parses as true.
			XElement keypadElement = messageXml.XPathSelectElement("/Event/Parameter[@name='DisplayKeyPadAlNum']");
			bool displayKeypad = false;
			if (keypadElement != null)
			{
				bool.TryParse(keypadElement.Attribute("value").Value, out displayKeypad);
			}

			XElement MinDigitsLimitElement = messageXml.XPathSelectElement("/Event/Parameter[@name='MinDigitsLimit']");
			int MinDigitsL = 0;
			if (MinDigitsLimitElement != null)
			{
				int.TryParse(MinDigitsLimitElement.Attribute("value").Value, out MinDigitsL);
			}

			this.Mode = modeElement.Attribute("value").Value;
			this.BarcodeLenght = length;
			this.DigitsLimit = digitsL;
			this.ScreenAds = ads;
			this.DisplayKeyPad = displayKeypad;
			this.MinDigitsLimit = MinDigitsL;
		}
	}

	[XmlRoot(ElementName = "Event")]
	public class PromotionBarcodeReaderEventArgs
	{
		[XmlAttribute(AttributeName = "type")]
		public string Type;

		[XmlAttribute(AttributeName = "name")]
		public string Name;

		[XmlElement(ElementName = "Promotion")]
		public Promotion Promotion;
	}

	public class Promotion
	{
		[XmlElement(ElementName = "KeyboardSize")]
		public int KeyboardSize;

		[XmlElement(ElementName = "CouponType")]
		public string CouponType;

		[XmlElement(ElementName = "Mode")]
		public string Mode;

		[XmlElement(ElementName = "Title", Type = typeof(SYROTO.Common.Constants.I18NKeys))]
		public SYROTO.Common.Constants.I18NKeys Title;

		[XmlElement(ElementName = "ScanTitle", Type = typeof(SYROTO.Common.Constants.I18NKeys))]
		public SYROTO.Common.Constants.I18NKeys ScanTitle;
		
		[XmlElement(ElementName = "EnterTitle", Type = typeof(SYROTO.Common.Constants.I18NKeys))]
		public SYROTO.Common.Constants.I18NKeys EnterTitle;

		[XmlElement(ElementName = "Workflow")]
		public string Workflow;

		[XmlElement(ElementName = "KeypadOnly")]
		public bool KeypadOnly;

		/// <summary>
		/// This field is nullable, so an absent KeyboardMinSize element leaves it null, whereas
		/// KeyboardSize defaults to 0.
		/// </summary>
		[XmlElement(ElementName = "KeyboardMinSize")]
		public int? KeyboardMinSize;
	}
}
