/*
 * Mapper step over a TLD root source that yields the Node children of each incoming element. It is
 * itself an ITLDRootMapperSource, so the NodeMapper extension can be applied to its own result to
 * reach deeper Node levels.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class TLDMapper : ElementMapper, ITLDRootMapperSource
    {
        public TLDMapper(ITLDRootMapperSource context)
            : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Node");
        }
    }
}
