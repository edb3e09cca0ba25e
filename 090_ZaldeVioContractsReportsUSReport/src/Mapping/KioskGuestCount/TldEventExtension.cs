/*
 * Extension that turns an IEventSource into a TLDEventMapper, which yields the Event children.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    public static class TldEventExtension
    {
        public static IEventMap Events(this IEventSource mapper)
        {
            return new TLDEventMapper(mapper);
        }
    }

}
