/*
 * Turns each tender XML element into an ItemTenderView, reading code, value, kind, description,
 * quantity, category and the source code of a SourceTender child, and stamps every view with the
 * currency selected in the node configuration.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public class ItemTenderViewReduce : Reducer<IEnumerable<ItemTenderView>>
    {
        private ReportsNodeConfig _nodeConfig;
        public ItemTenderViewReduce(IMapper mapper, ReportsNodeConfig nodeConfig)
        {
            _nodeConfig = nodeConfig;
            Reduce(mapper);
        }

        protected override IEnumerable<ItemTenderView> Reduce(IEnumerable<XElement> elements)
        {
            return elements.Select(c =>
            {
                // The projection is lazy, so SelectedCurrency is read on each enumeration of the
                // result, not when Reduce returns.
                var currency = _nodeConfig.SelectedCurrency.Value;
                var code = c.GetElement("code", 0);
                var value = c.GetElement<decimal>("value", 0);
                var kind = (TenderKind)c.GetElement("kind", 0);
                var description = c.GetElement("description", (string)null);
                var qty = c.GetElement("qty", 0);
                // Only the first SourceTenders element's first SourceTender is used; when there is
                // none, tender is null and the source code falls back to -1 through the
                // null-coalescing below.
                var tender = c.Elements("SourceTenders").Select(sourceTenders => sourceTenders.Element("SourceTender")).FirstOrDefault();
                var sourceCode = tender?.GetAttribute("sourceCode", -1);
                var category = c.GetElement("cat", (string)null);
                return new ItemTenderView(currency, code, value, kind, description, qty, sourceCode ?? -1, category);
            });
        }
    }
}
