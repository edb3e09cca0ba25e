/*
 * Parses a string into a PodType; the nullable result leaves room for input that does not parse.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IPodTypeHelper
    {
        PodType? ParsePodType(string s);
    }
}
