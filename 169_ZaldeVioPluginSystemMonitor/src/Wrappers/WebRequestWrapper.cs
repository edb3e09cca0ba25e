using System;
using System.Net;
using System.Threading.Tasks;

namespace ZaldeVio.Plugin.SystemMonitor.Wrappers
{
    /// <summary>
    /// Plain HTTP calls to the database server's and other instances' HTTP APIs.
    /// </summary>
    public static class WebRequestWrapper
    {
        public static Task<string> PerformGetRequestAsStringAsync(Uri uri)
        {
            return new WebClient().DownloadStringTaskAsync(uri);
        }

        public static void PerformEmptyContentPostRequest(Uri uri)
        {
            using (var client = new WebClient())
            {
                client.UploadString(uri, "POST", string.Empty);
            }
        }
    }
}
