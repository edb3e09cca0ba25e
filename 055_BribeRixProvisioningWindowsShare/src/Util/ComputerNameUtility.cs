using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class ComputerNameUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A new Regex is built on each read. The pattern has no anchors, so it can match inside a
        /// longer string.
        /// </summary>
        private static Regex RegexGlobalStandardName
        {
            // Pattern matches captures of the form of 'NZ0000001AIO01' for example.
            // First group is alphabetic, 2nd is numeric, 3rd is alphabetic and 4th is numeric.
            get { return new Regex(@"((?:[a-z][a-z]+))(\d+)((?:[a-z][a-z]+))(\d+)", RegexOptions.Singleline | RegexOptions.IgnoreCase); }
        }

        /// <summary>
        /// For example "nz", "1", "AIO", "1" gives "NZ00001AIO01". PadLeft never truncates, so a
        /// longer store number stays longer. A null field gives an empty string.
        /// </summary>
        public static string GetGlobalStandardName(Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                string deviceCode;
                // Some device type names are of the form 'NAME:CODE', only the part before the ':' is used.
                if (sharedData.DeviceTypeName.Contains(":"))
                {
                    // Only the text before the first colon is kept: "AIO:x:y" gives "AIO".
                    var parts = sharedData.DeviceTypeName.Split(':');
                    deviceCode = parts[0];
                }
                else
                {
                    deviceCode = sharedData.DeviceTypeName;
                }

                return (sharedData.CountryCode.ToUpper() + sharedData.StoreNumber.PadLeft(5, '0') +
                        deviceCode + sharedData.DeviceNumber.PadLeft(2, '0'));
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception computing global standard computer standardName from device settings: {0}", e);
                return String.Empty;
            }
        }

        public static bool IsGlobalStandardName(string standardName)
        {
            // The market data loads before the input checks, so it loads even for empty names.
            var marketDataResult = MarketDataUtility.LoadMarketData();

            if (String.IsNullOrEmpty(standardName))
                return false;

            // Match with pattern for computer name (e.g. 'NZ0000001AIO01').
            var match = RegexGlobalStandardName.Match(standardName);

            if (!match.Success)
                return false;

            // Any is false on an empty list, so an empty market list also returns false.
            if (!marketDataResult.Data.Markets.Any(market => market.CountryCode == match.Groups[1].ToString()))
                return false;

            if (!marketDataResult.Data.DeviceTypes.Any(device => device.Code == match.Groups[3].ToString()))
                return false;

            // All seems to conform to the naming scheme.
            return true;
        }

        /// <summary>
        /// An empty string returns true. A null string throws.
        /// </summary>
        public static bool IsAllDigits(string s)
        {
            foreach (char c in s)
            {
                if (!Char.IsDigit(c))
                    return false;
            }
            return true;
        }
    }
}
