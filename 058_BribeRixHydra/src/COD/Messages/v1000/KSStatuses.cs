/*
 * Lists the Ks status codes that headers cast from their ksStatus integer attribute.
 */
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public enum KSStatuses
    {
        NotInitialized = 0, 
        Opened = 1, 
        Ready = 2, 
        OnSale = 3, 
        Closed = 4
    }
}
