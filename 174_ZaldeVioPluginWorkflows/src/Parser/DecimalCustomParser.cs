/*
 * Parses decimals with the invariant culture, so "12.50" reads as 12.50 whatever the machine
 * culture.
 */
using System.ComponentModel.Composition;
using System.Globalization;

namespace ZaldeVio.Plugin.Workflows.Parser
{
    [Export(typeof(ICustomParser))]
    public class DecimalCustomParser : CustomParserBase<decimal>
    {
        public override object Parse(string value)
        {
            return decimal.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
