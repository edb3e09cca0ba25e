/*
 * Builds card reader requests: fixes the topic to CardReaderDevice and passes the API name, node
 * name and optional logical name to the base message.
 */
using ZaldeVio.Driver.HttpDrivers.Model;

namespace ZaldeVio.Driver.HttpDrivers.CardReader
{
	public class CardReaderRequestMessage : DeviceRequestMessage
	{
		public const string CardReaderDeviceTopic = "CardReaderDevice";

		public CardReaderRequestMessage(string api, string nodeName, string logicalName = null) : base(CardReaderDeviceTopic, api, nodeName, logicalName)
		{
		}
	}
}
