/*
 * Creates a WMI searcher from a query string.
 */
namespace ZaldeVio.Framework.Microkernel.Wrappers.WMI
{
    public interface IManagementObjectSearcherFactory
    {
        IManagementObjectSearcher CreateNew(string queryString);
    }
}
