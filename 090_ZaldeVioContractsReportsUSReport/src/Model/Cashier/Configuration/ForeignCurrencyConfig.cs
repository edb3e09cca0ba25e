/*
 * Maps the node's selected currency code to a display label. Codes listed in the static table get
 * their configured label, and any other code is returned unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration
{
    public static class ForeignCurrencyConfig
    {
        private static readonly Dictionary<string, string> ForeignCurrencies = new Dictionary<string, string>();

        static ForeignCurrencyConfig()
        {
            ForeignCurrencies.Add("OFF", "Foreign Cur");
            ForeignCurrencies.Add("MXN", "MXN");
        }

        public static string GetSelectedForeignCurrencyName(this ReportsNodeConfig nodeConfig)
        {
            // For example, "OFF" is in the table and yields "Foreign Cur", while "CAD" is absent,
            // so "CAD" comes back as is. A null Value equals no key, so null is returned.
            if (!ForeignCurrencies.Keys.Any(key => key == nodeConfig.SelectedCurrency.Value))
            {
                return nodeConfig.SelectedCurrency.Value;
            }
            return ForeignCurrencies[nodeConfig.SelectedCurrency.Value];
        }
    }
}
