/*
 * Contract for reading and writing named session values, optionally persisted.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    public interface ISessionContextCaller
    {
        string Get(string name);
        bool Set(string name, string value, bool persist = false);
    }
}
