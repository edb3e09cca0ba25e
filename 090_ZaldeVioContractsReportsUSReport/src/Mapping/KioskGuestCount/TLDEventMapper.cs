/*
 * Mapper step that takes each element produced by an event source and yields its Event children,
 * so it can follow an IEventSource in a mapping chain.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class TLDEventMapper :ElementMapper,IEventMap
    {
        public TLDEventMapper(IEventSource context) : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Elements flattens the children of every input element in document order, so input
            // elements with no Event children add nothing.
            return context.GetElements().Elements("Event");
        }
    }
}
