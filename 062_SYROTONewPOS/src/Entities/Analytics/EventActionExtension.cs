/*
 * Maps EventAction values to the event name strings used in analytics; only Scan, ScanFailed,
 * ScanIgnored and OnClick have names.
 */
namespace SYROTO.NewPOS.Entities.Analytics
{
    using SYROTO.Common.Logging;

    public static class EventActionExtension
    {
        public static string GetEventName(this EventAction ea)
        {
            switch (ea)
            {
                case (EventAction.Scan):
                    return "scan";
                case (EventAction.ScanFailed):
                    return "scan failed";
                case (EventAction.ScanIgnored):
                    return "scan ignored";
                case (EventAction.OnClick):
                    return "onClick";
                // Any other value yields an empty string instead of throwing.
                default:
                    return "";
            }   
        }
    }
}
