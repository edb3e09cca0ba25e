/*
 * Base for root mappers whose elements come from a ComposeContext.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public abstract class ContextMapper : Mapper<ComposeContext>
    {
        public ContextMapper(ComposeContext context) : base(context)
        {
        }
    }
}
