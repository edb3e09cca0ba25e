/*
 * Posts an empty request to a relative API path under a service base address and maps the outcome
 * to a code: 0 for a success status, 1 for an unusable address, 2 for any other status, and 3 when
 * the request throws. Post first normalizes the address with ToUri, then uses a new HttpClient
 * from the imported factory for that one call. Problems are written to standard error, not thrown.
 */
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using ZaldeVio.Cli.Extensions;
using ZaldeVio.Cli.Net.Http;

namespace ZaldeVio.Cli
{
    [Export(typeof(IZaldeVioHttpClient))]
    public class ZaldeVioHttpClient : IZaldeVioHttpClient
    {
        private const int InvalidUriCode = 1;
        private const int HttpErrorCode = 2;
        private const int HttpExceptionCode = 3;

        [Import]
        public IHttpClientFactory HttpClientFactory { get; set; }

        public int Post(string baseAddress, string api)
        {
            var uri = ToUri(baseAddress);
            if (uri == null)
            {
                return InvalidUriCode;
            }

            using (var httpClient = HttpClientFactory.CreateNew())
            {
                httpClient.BaseAddress = uri;

                try
                {
                    // Blocks on the async call; ConfigureAwait(false) stops the continuation
                    // needing the caller's context. The body is empty, sent as text (Mono's WCF host
                    // fails on a POST that has no content type).
                    using (var httpResponse = httpClient.PostAsync(api, new StringContent(string.Empty)).ConfigureAwait(false).GetAwaiter().GetResult())
                    {
                        // Only 2xx statuses count as success; for example, 404 or 500 returns 2.
                        return httpResponse.IsSuccessStatusCode ? 0 : HttpErrorCode;
                    }
                }
                catch (Exception e)
                {
                    // Any failure, such as a refused connection or a timeout, is printed in full
                    // and turned into code 3.
                    Console.Error.WriteLine(e);
                    return HttpExceptionCode;
                }
            }
        }

        private static Uri ToUri(string uriString)
        {
            // A null, empty or whitespace address falls back to the built-in local default.
            if (string.IsNullOrWhiteSpace(uriString))
            {
                return new Uri("http://127.0.0.1:8123/zaldevio/");
            }

            if (uriString.IndexOf(Uri.SchemeDelimiter, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                uriString = "http://" + uriString;
            }

            Uri uri;
            // Appends '/' when missing, so "host/zaldevio" becomes "host/zaldevio/" and keeps its
            // last segment.
            if (!Uri.TryCreate(StringExtensions.PadRight(uriString, '/'), UriKind.Absolute, out uri))
            {
                Console.Error.WriteLine(string.Format("{0} is not a valid URI.", uriString));
                return null;
            }

            if (string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.InvariantCultureIgnoreCase))
            {
                return uri;
            }

            Console.Error.WriteLine(string.Format("'{0}' scheme is not supported.", uri.Scheme));
            return null;
        }
    }
}
