/*
 * Builds an order's display ID from its POS number and major number, reading Mini ORB or full ORB
 * settings depending on the way-of-work setting. Without a service header (empty or
 * "RES_SERVICE_ORB_HEADER"), the POS number goes through the register mapping; otherwise the
 * header and a two-digit POS number are prefixed. The major is cut or zero-padded to the
 * configured digit count.
 */
using ZaldeVio.Contracts.ORB.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.ORB.Services.Formatter
{
    [Export(typeof(IOrderFormatter))]
    public class OrderFormatter : IOrderFormatter
    {
        [Import]
        public OrbConfiguration OrbConfiguration;

        [Import]
        public MiniOrbConfiguration MiniOrbConfiguration;

        [Import]
        public WayOfWorkConfig WayOfWorkConfig;

        private List<KeyValuePair<string, string>> RegisterMappingRules { get; set; }

        private string RegisterMapping
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string[] arrAux = null;
                    // Parses '|'-separated "from,to" pairs and drops entries without a comma, e.g.
                    // "1,A|2,B" maps 1 to A. arrAux holds the split of the element Where just
                    // tested, which Select then reads.
                    RegisterMappingRules = new List<string>(value.Split('|')).Where(m => (arrAux = m.Split(',')).Length > 1).Select(m => new KeyValuePair<string, string>(arrAux[0], arrAux[1])).ToList();
                }
                else
                {
                    RegisterMappingRules = new List<KeyValuePair<string, string>>();
                }
            }
        }

        private static string GetPosId(string pos)
        {
            // Strips "POS" and parses the rest; unparsable text yields 0, so "POS03" gives "3" and
            // "Till" gives "0".
            int.TryParse(pos.Replace("POS", ""), out int posId);
            return posId.ToString();
        }

        private string ApplyRegisterMapping(string str)
        {
            // The mapping is re-read from configuration on each call, so a changed setting applies
            // to the next order ID.
            RegisterMapping = WayOfWorkConfig.IsMiniOrb() ? MiniOrbConfiguration.RegisterMapping.Value : OrbConfiguration.RegisterMapping.Value;
            // Case-insensitive lookup: the first matching rule wins, and an unmapped POS ID is
            // returned unchanged.
            return RegisterMappingRules.Where(v => v.Key.Equals(str, StringComparison.OrdinalIgnoreCase)).Select(v => v.Value).FirstOrDefault() ?? str;
        }

        private string GetOrderIdDigits(string major)
        {
            var digitsNumber = WayOfWorkConfig.IsMiniOrb()
                ? MiniOrbConfiguration.OrderIdDigits.Value
                : OrbConfiguration.OrderIdDigits.Value;

            // With 3 digits, "7" becomes "007" and "12345" keeps its rightmost digits, "345".
            if (major.Length < digitsNumber)
            {
                return major.PadLeft(digitsNumber, '0');
            }

            return major.Substring(major.Length - digitsNumber, digitsNumber);
        }

        public string GetOrderId(Contracts.ORB.Model.Order order)
        {
            var major = order.Major ?? "0";
            var posId = GetPosId(order.Pos);

            if (WayOfWorkConfig.IsMiniOrb())
            {
                if (string.IsNullOrEmpty(MiniOrbConfiguration.ServiceOrbHeader.Value) || MiniOrbConfiguration.ServiceOrbHeader.Value == "RES_SERVICE_ORB_HEADER")
                {
                    return ApplyRegisterMapping(posId) + GetOrderIdDigits(major);
                }

                // E.g. header "K", POS "3", major "42" and 3 digits give "K03042".
                return MiniOrbConfiguration.ServiceOrbHeader.Value + posId.PadLeft(2, '0') + GetOrderIdDigits(major);
            }

            if (string.IsNullOrEmpty(OrbConfiguration.ServiceOrbHeader.Value) || OrbConfiguration.ServiceOrbHeader.Value == "RES_SERVICE_ORB_HEADER")
            {
                return ApplyRegisterMapping(posId) + GetOrderIdDigits(major);
            }

            return OrbConfiguration.ServiceOrbHeader.Value + posId.PadLeft(2, '0') + GetOrderIdDigits(major);
        }
    }
}
