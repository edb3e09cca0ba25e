/*
 * Contract for named boolean calls, with an overload that also takes a context id.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    public interface IWayBusinessComponentCaller
    {
        bool Call(string wayBcMethod, params object[] args);
        bool Call(int np6ContextId, string wayBcMethod, params object[] args);
    }
}
