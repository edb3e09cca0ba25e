/*
 * Builds the XML replies for a mobile cutover command: a fixed FAILURE reply, and a success reply
 * filled from a base64-encoded JSON payload. The success path decodes the payload into a
 * CutoverReply held in a field and writes the header and response elements. It then writes one
 * RECORD per card type with a nonzero total, using MapTags to turn card names into short tags.
 * Both replies use the same header layout and omit the XML declaration.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.US.Cashless30
{
public class MobileCutoverFormatter
{
	/// <summary>
	/// Overwritten by each BuildMobileCutoverMessage call; nothing outside that method reads it.
	/// </summary>
	private CutoverReply cutoverReply;

	public MobileCutoverFormatter()
	{

	}
	public string BuildMobileCutoverFailure(string  storeNumber, string businessDate)
	{
		string completeReply;
		XmlWriterSettings settings = new XmlWriterSettings()
		{
			OmitXmlDeclaration = true,
			Encoding = System.Text.Encoding.UTF8
		};

		using (StringWriter stringWriter = new StringWriter())
		{
			using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
			{
				
				// OmitXmlDeclaration is set, so this writes no declaration and the string starts
				// at NewPosData.
				writer.WriteStartDocument();
				writer.WriteStartElement("NewPosData");
				writer.WriteStartElement("Header");
				writer.WriteElementString("COMMAND", "CUTOVER");
				writer.WriteElementString("StoreNumber", storeNumber);
				writer.WriteElementString("PosNumber", "0");
				writer.WriteElementString("BusinessDate", businessDate);
				// Local time in the current culture's format, so the text varies with the
				// machine's regional settings.
				writer.WriteElementString("SystemDateTime", DateTime.Now.ToString());
				writer.WriteEndElement();
				writer.WriteStartElement("RESPONSE");
				writer.WriteElementString("TERMINATION_STATUS", "FAILURE");
				writer.WriteElementString("RESULT_CODE", "60000");
				writer.WriteElementString("RESULT", "FAILURE");
				writer.WriteElementString("RESPONSE_TEXT", "FAILURE");
				writer.WriteElementString("HOST_RESPCODE", "000");
				writer.WriteElementString("COMMAND", "CUTOVER");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			completeReply = stringWriter.ToString();
		}
		return completeReply;
	}
	public string BuildMobileCutoverMessage(string storeNumber, string businessDate, string encodedPayload)
    {
		string completeReply;
		XmlWriterSettings settings = new XmlWriterSettings()
		{
			OmitXmlDeclaration = true,
			Encoding = System.Text.Encoding.UTF8
		};

		// decode base64
		byte[] data = Convert.FromBase64String(encodedPayload);
		// Convert.FromBase64String above throws FormatException on invalid base64; the decoded
		// bytes are read as UTF-8 JSON.
		string decodedPayload = Encoding.UTF8.GetString(data);
		MyLogger.Write("[Cashless30:MobileCutoverFormatter] decodedPayload = " + decodedPayload);
		// The JSON must carry a Details array, because Details.Count is read below.
		this.cutoverReply = JsonConvert.DeserializeObject<CutoverReply>(decodedPayload);

		using (StringWriter stringWriter = new StringWriter())
		{
			using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
			{
				
				writer.WriteStartDocument();
				writer.WriteStartElement("NewPosData");
				writer.WriteStartElement("Header");
				writer.WriteElementString("COMMAND", "CUTOVER");
				writer.WriteElementString("StoreNumber", storeNumber);
				writer.WriteElementString("PosNumber", "0");
				writer.WriteElementString("BusinessDate", businessDate);
				writer.WriteElementString("SystemDateTime",DateTime.Now.ToString());
				writer.WriteEndElement();
				writer.WriteStartElement("RESPONSE");
				writer.WriteElementString("TERMINATION_STATUS", "SUCCESS");
				writer.WriteElementString("RESULT_CODE", "5");
				writer.WriteElementString("RESULT", "APPROVED");
				writer.WriteElementString("RESPONSE_TEXT", "APPROVED");
				writer.WriteElementString("HOST_RESPCODE", "000");
				writer.WriteElementString("COMMAND", "CUTOVER");
				// TerminalTotal is copied exactly as sent, with no parsing or reformatting.
				writer.WriteElementString("NET_SETTLE_AMT", this.cutoverReply.TerminalTotal);
				int fieldCount = 0;

				// An empty Details list writes no RECORDS element. A list whose totals are all
				// zero still writes an empty RECORDS element.
				if (cutoverReply.Details.Count > 0)
				{
					writer.WriteStartElement("RECORDS");
					foreach (CardTotal card in cutoverReply.Details)
					{
						decimal amt = 0.00M;
						// An unparsable total leaves amt at zero, so that card is skipped like a
						// zero one. Example: totals "12.50", "0.00" and "n/a" give one RECORD.
						decimal.TryParse(card.TransactionTotal, out amt);
						if (amt != 0.00M)
						{
							fieldCount += 1;
							writer.WriteStartElement("RECORD");
							writer.WriteElementString("CARDTAG", MapTags(card.Type));
							// The original strings are written, not the parsed decimal, so "12.5"
							// stays "12.5".
							writer.WriteElementString("ITEMAMOUNT", card.TransactionTotal);
							writer.WriteElementString("ITEMCOUNT", card.TransactionCount);
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();
				}

				// Counts only the RECORD elements written, so the example above gives 1, not 3.
				writer.WriteElementString("MAX_NUM_RECORDS_RETURNED", fieldCount.ToString());
				
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			completeReply = stringWriter.ToString();
		}
		return completeReply;
	}
	/// <summary>
	/// Matches case-insensitively by substring, and input must not be null. A name that matches
	/// none of the tests is returned unchanged, with its original casing.
	/// </summary>
	public string MapTags(string input)
	{
		string rc = input;
		input = input.ToLower();

		// The first match wins, so "Visa Debit" maps to DB, not CC, because debit is tested before
		// visa. "Mastercard" becomes "mastercard" and maps to CC.
		if (input.Contains("discover"))
			rc = "DS";
		else
			if (input.Contains("debit"))
				rc = "DB";
			else
				 if (input.Contains("master"))
				rc = "CC";
			else
				if (input.Contains("visa"))
				rc = "CC";
			else
				if (input.Contains("amex"))
				rc = "TE";
			else
				if (input.Contains("stored value") && input.Contains("activation"))
				rc = "SV1";
			else
				if (input.Contains("stored value") && input.Contains("purchase"))
				rc = "SV2";

		return rc;
	}
}
}
