/*
 * Deep-copies a SaleItem list by a Json.NET serialize-and-deserialize round trip, so the copies
 * share no object references with the original list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.AutoBundling
{
    [ExcludeFromCodeCoverage]
    public static class Extensions
    {
        public static List<SaleItem> Clone(this List<SaleItem> list)
        {
            return JsonConvert.DeserializeObject<List<SaleItem>>(JsonConvert.SerializeObject(list));
        }
    }
}
