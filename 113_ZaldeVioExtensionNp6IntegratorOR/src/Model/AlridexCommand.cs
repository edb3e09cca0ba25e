/*
 * Short command codes used as message-handler and request identifiers; SetDataParamCleanUp is
 * matched against the SetData parameter rather than bound.
 */
namespace ZaldeVio.Extension.Np6Integrator.ORB.Model
{
    public enum AlridexCommand : short
    {
        SendReceiveOrder = 10011,
        DeliverOrder = 10025,
        Subscribe = 10010,
        SubscribeAux = 10018,
        ProcessRefreshOrder = 10014,
        Serve = 10004,
        SetData = 18000,
        SetDataParamCleanUp = 18003,
    }
}
