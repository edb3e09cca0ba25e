/*
 * Builds cash drawer requests: fixes the topic to CashDrawerDevice and passes the API name, node
 * name and optional logical name to the base message.
 */
using ZaldeVio.Driver.HttpDrivers.Model;

namespace ZaldeVio.Driver.HttpDrivers.CashDrawer
{
	public class CashDrawerRequestMessage : DeviceRequestMessage
	{
		public const string CashDrawerDeviceTopic = "CashDrawerDevice";

		public CashDrawerRequestMessage(string api, string nodeName, string logicalName = null) : base(CashDrawerDeviceTopic, api, nodeName, logicalName)
		{
		}
	}
}
