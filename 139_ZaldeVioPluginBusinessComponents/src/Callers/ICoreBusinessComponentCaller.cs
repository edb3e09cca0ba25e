/*
 * Contract for a named call that reports its result as a boolean.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    public interface ICoreBusinessComponentCaller
    {
        bool Call(string coreMethod, params object[] args);
    }
}
