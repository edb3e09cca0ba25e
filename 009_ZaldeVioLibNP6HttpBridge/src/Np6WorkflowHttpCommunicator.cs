/*
 * Posts a payload as UTF-8 JSON to a loopback HTTP endpoint built from a port and a path prefix,
 * then returns the response body as text. SendRequest builds the URI. CreateHttpRequest sets the
 * headers and writes the body. ReadHttpResponse waits for the reply, rejects any status other than
 * 200 and passes the response to GetResponseBody. Each call builds a fresh request, and the only
 * shared state is a static encoder.
 */
namespace ZaldeVio.Lib.NP6HttpBridge
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;

    public class Np6WorkflowHttpCommunicator : IWorkflowHttpCommunicator
    {
        private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

        public Np6WorkflowHttpCommunicator(string serverPort, string httpPrefix)
        {
            // Save parameters.
            this.ServerPort = serverPort;
            this.HttpPrefix = httpPrefix;
        }

        public string ServerPort { get; }

        public string HttpPrefix { get; }

        public string SendRequest(string payload)
        {
            var uri = string.Format("http://127.0.0.1:{0}/{1}/", this.ServerPort, this.HttpPrefix);
            var request = CreateHttpRequest(uri, "POST", payload);
            return ReadHttpResponse(request);
        }

        private static HttpWebRequest CreateHttpRequest(string uri, string httpVerb, string parameters)
        {
            // Build request.
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = httpVerb;
            request.ContentType = "application/json";
            request.Date = DateTime.Now;
            request.UserAgent = "Workflows Plugin";
            request.ContentLength = 0;
            request.KeepAlive = true;
            request.Proxy = null;

            // Content Length is 0, so we can just exit.
            if (string.IsNullOrWhiteSpace(parameters))
            {
                return request;
            }

            // Have to write parameters ourselves.
            var parametersUtf8 = Utf8.GetBytes(parameters);
            // The length comes from the encoded byte count, not the string length, because
            // non-ASCII characters take several bytes.
            request.ContentLength = parametersUtf8.Length;
            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(parametersUtf8, 0, parametersUtf8.Length);
                requestStream.Flush();
            }

            return request;
        }

        private static string ReadHttpResponse(HttpWebRequest request)
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // GetResponse itself throws WebException for error statuses, and this check also
                // rejects any other non-200 code, such as 204.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    var message = string.Format("Server error (HTTP {0} : {1}).", (int)response.StatusCode, response.StatusDescription);
                    throw new Exception(message);
                }

                return GetResponseBody(response);
            }
        }

        private static string GetResponseBody(HttpWebResponse response)
        {
            var responseStream = response.GetResponseStream();
            if (responseStream == null)
            {
                // A missing stream yields null rather than an empty string.
                return null;
            }

            var sr = new StreamReader(responseStream);
            var responseString = sr.ReadToEnd();

            // Close streams.
            sr.Close();
            responseStream.Close();
            response.Close();

            return responseString;
        }
    }
}
