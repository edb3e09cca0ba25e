/*
 * Abstraction over HttpClient creation, imported by ZaldeVioHttpClient through MEF.
 */
using System.Net.Http;

namespace ZaldeVio.Cli.Net.Http
{
    public interface IHttpClientFactory
    {
        HttpClient CreateNew();
    }
}
