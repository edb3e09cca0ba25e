/*
 * Start of the TLD mapping chain: reads the TLD request data from the compose context and yields
 * exactly one element. That element is the data itself when its root is named TLD, otherwise its
 * TLD child.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class TLDRootMapper : ContextMapper, ITLDRootMapper
    {
        public TLDRootMapper(ComposeContext context)
            : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(ComposeContext context)
        {
            // Because Map is an iterator, GetData is not called until the sequence is enumerated.
            // If the data is neither named TLD nor has a TLD child, Element returns null, and that
            // null is the single item yielded.
            yield return context.GetData(RequestDataType.TLD).Name == "TLD" ? context.GetData(RequestDataType.TLD) : context.GetData(RequestDataType.TLD).Element("TLD");
        }
    }
}
