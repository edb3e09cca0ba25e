/*
 * Contract for posting to a service API path and returning a numeric result code.
 */
namespace ZaldeVio.Cli
{
    public interface IZaldeVioHttpClient
    {
        int Post(string baseAddress, string api);
    }
}
