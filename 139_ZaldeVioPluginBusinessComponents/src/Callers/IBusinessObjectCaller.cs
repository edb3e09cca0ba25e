/*
 * Contract for a named call whose response comes back as a string.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    public interface IBusinessObjectCaller
    {
        string Call(string helperMethod, params object[] args);
    }
}
