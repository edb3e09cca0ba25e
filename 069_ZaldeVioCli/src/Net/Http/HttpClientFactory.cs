/*
 * MEF-exported factory that returns a new HttpClient on each call; the caller disposes it.
 */
using System.ComponentModel.Composition;

namespace ZaldeVio.Cli.Net.Http
{
    [Export(typeof(IHttpClientFactory))]
    public class HttpClientFactory : IHttpClientFactory
    {
        public System.Net.Http.HttpClient CreateNew()
        {
            return new System.Net.Http.HttpClient();
        }
    }
}
