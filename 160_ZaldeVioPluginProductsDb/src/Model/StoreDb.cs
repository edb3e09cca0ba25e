/*
 * Holds store-level data: version, locale and tax items. TaxItems starts as an empty sequence, so
 * a default instance can be enumerated without a null check.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.TaxTable;
using ZaldeVio.Plugin.ProductsDb.Globalization;

namespace ZaldeVio.Plugin.ProductsDb.Model
{
    public class StoreDb
    {
        public string Version { get; set; }

        public Locale Locale { get; set; }

        public IEnumerable<TaxItem> TaxItems { get; set; } = Enumerable.Empty<TaxItem>();
    }
}
