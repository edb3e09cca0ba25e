/*
 * Cashless request message that fixes the base topic to "CashlessDevice" and carries the command
 * and its data as settable properties.
 */
using ZaldeVio.Driver.HttpDrivers.Model;

namespace ZaldeVio.Driver.HttpDrivers.Cashless
{
    public class CashlessRequestMessage : DeviceRequestMessage
    {
        public const string CashlessDeviceTopic = "CashlessDevice";

        /// <summary>
        /// logicalName defaults to null when omitted.
        /// </summary>
        public CashlessRequestMessage(string api, string nodeName, string logicalName = null)
            : base(CashlessDeviceTopic, api, nodeName, logicalName)
        {
            // No code required in constructor
        }

        public string Command { get; set; }
        public string CommandData { get; set; }
    }
}
