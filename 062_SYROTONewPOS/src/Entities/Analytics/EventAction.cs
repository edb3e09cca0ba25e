/*
 * Lists analytics event actions: three scan outcomes and a click.
 */
namespace SYROTO.NewPOS.Entities.Analytics
{
    public enum EventAction
    {
        ScanFailed, 
        ScanIgnored, 
        Scan,
        OnClick
    }
}
