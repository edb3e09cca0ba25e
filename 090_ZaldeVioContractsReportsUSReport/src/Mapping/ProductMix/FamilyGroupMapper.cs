/*
 * Mapper step that yields the FamilyGroup children of every element from an IFamilyGroupSource.
 * Its result is the IFamilyGroupMap that the group-name filters wrap.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class FamilyGroupMapper : ElementMapper, IFamilyGroupMap
    {
        public FamilyGroupMapper(IFamilyGroupSource context)
            : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("FamilyGroup");
        }
    }
}
