/*
 * Base for mappers that derive their elements from another mapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public abstract class ElementMapper : Mapper<IMapper>
    {
        public ElementMapper(IMapper context) : base(context)
        {
        }
    }
}
