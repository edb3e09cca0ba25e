/*
 * Sends one analytics hit as an HTTP POST and wraps the outcome in AdobeAnalyticsPostResult.
 * PostAnalyticsEvent writes the form-encoded body, reads the whole response body and pairs it with
 * the status code. Any exception along the way is logged and becomes a result carrying
 * InternalServerError and an empty response. The Logger field is filled by MEF import and must be
 * set before the method is called.
 */
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net;
using System.Text;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    public class AdobeAnalyticsPostResult
    {
        /// <summary>
        /// Gets or sets the HTTP Status Code.
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>
        /// Gets or sets the Adobe Analytics response
        /// </summary>
        public string Response { get; set; }

        public AdobeAnalyticsPostResult(HttpStatusCode httpStatusCode, string response = "")
        {
            HttpStatusCode = httpStatusCode;
            Response = response;
        }

        /// <summary>
        /// Gets the response of the request.
        /// </summary>
        public override string ToString()
        {
            // Prefers the response body; when it is empty or whitespace, as after a failed post,
            // falls back to the enum name, for example "InternalServerError".
            return string.IsNullOrWhiteSpace(this.Response) ? this.HttpStatusCode.ToString() : this.Response;
        }
    }

    [Export(typeof(IAdobeAnalyticsPost))]
    public class AdobeAnalyticsPost : IAdobeAnalyticsPost
    {
        [Import]
        public ILogger Logger;

        public AdobeAnalyticsPostResult PostAnalyticsEvent(string url, string strPost)
        {
            try
            {

                Logger.WriteDebug("ECommerceAdobeAnalytics: [Post] " + url + " " + strPost);
                
                var httpWReq = (HttpWebRequest)WebRequest.Create(url);

                httpWReq.Method = "POST";
                // Length counts the UTF-8 bytes that the writer below sends.
                httpWReq.ContentLength = Encoding.UTF8.GetByteCount(strPost);
                httpWReq.ContentType = "application/x-www-form-urlencoded";
                // The connection is not kept open for reuse after this single post.
                httpWReq.KeepAlive = false;
                httpWReq.UserAgent = "ECommerceAdobeAnalytics";

                // Disposing the writer flushes and closes the request stream, which must happen
                // before GetResponse is called.
                using (var streamWriter = new StreamWriter(httpWReq.GetRequestStream()))
                {
                    streamWriter.Write(strPost);
                }

                // HttpWebRequest throws WebException for error statuses, so non-success replies
                // reach the catch below and are reported as InternalServerError rather than their
                // real code.
                var response = (HttpWebResponse)httpWReq.GetResponse();
                
                var responseBody = "";
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    responseBody = reader.ReadToEnd();
                }
                Logger.WriteDebug("ECommerceAdobeAnalytics: [Response] " + responseBody);
                
                return new AdobeAnalyticsPostResult(response.StatusCode, responseBody);
            }
            catch (Exception e)
            {
                Logger.Write(LogMessageId.AdobeAnalyticsError, url + strPost, e.Message);
                return new AdobeAnalyticsPostResult(HttpStatusCode.InternalServerError);
            }
        }
    }
}
