/*
 * Extension helpers for serving HTTP through HttpListener. They write a string or a stream as the
 * response body, read the request body as text, test the request method, split the URL into
 * decoded path segments, and set or compare cache and entity-tag headers. The two write methods
 * report failure by returning false rather than throwing. The header helpers return the same
 * response, so calls can be chained before a write.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace ZaldeVio.Framework.Microkernel
{
    public static class HttpListenerExtensions
    {
        public static async Task<bool> WriteAsync(
            this HttpListenerResponse response, string responseContent, string responseContentType = null, bool closeConnection = true, bool setContentLength = true)
        {
            // Encoding runs before the try block, so a null responseContent throws here instead of
            // returning false.
            var buffer = Encoding.UTF8.GetBytes(responseContent);

            try
            {
                // A null content type leaves the response's existing content type unchanged (and
                // is not set again: Mono refuses that once the headers are sent).
                if (responseContentType != null)
                {
                    response.ContentType = responseContentType;
                }

                if (setContentLength)
                {
                    // The length is the UTF-8 byte count, not the character count: "é" is one
                    // character but two bytes.
                    response.ContentLength64 = buffer.Length;
                }

                await response.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                await response.OutputStream.FlushAsync();

                // Passing false leaves the output stream open so the caller can keep writing.
                // Closing it ends the response.
                if (closeConnection)
                {
                    response.OutputStream.Close();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Unlike the string overload, this one always sets the content type and length and always
        /// closes the output. size is sent as Content-Length, so it is expected to equal the number
        /// of bytes the stream yields.
        /// </summary>
        public static async Task<bool> WriteAsync(this HttpListenerResponse response, Stream stream, string responseContentType, long size)
        {
            try
            {
                response.ContentType = responseContentType;
                response.ContentLength64 = size;

                await stream.CopyToAsync(response.OutputStream, 1024);
                await response.OutputStream.FlushAsync();

                response.OutputStream.Close();
                
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static async Task<string> ReadPostDataAsync(this HttpListenerRequest request)
        {
            // A request without a body yields an empty string, never null.
            if (!request.HasEntityBody)
            {
                return string.Empty;
            }

            // Both usings dispose the request's input stream, so the body can be read only once
            // per request.
            using (var stream = request.InputStream)
            using (var bodyReader = new StreamReader(stream, request.ContentEncoding))
            {
                return await bodyReader.ReadToEndAsync();
            }
        }
      
        public static bool IsMethod(this HttpListenerRequest request, string method)
        {
            // The comparison ignores case, so "post" matches "POST".
            return string.Compare(request.HttpMethod, method, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        public static string[] GetSegments(this HttpListenerRequest request)
        {
            // Example: "/api/my%20file/" has segments "/", "api/" and "my%20file/". Stripping
            // slashes and dropping blanks leaves "api" and "my%20file", which decode to "api" and
            // "my file". Decoding runs after the slashes are stripped, so a "%2F" stays inside its
            // segment as "/".
            return request.Url.Segments.Select(a => a.Replace("/", string.Empty)).Where(a => !string.IsNullOrWhiteSpace(a)).Select(HttpUtility.UrlDecode).ToArray();
        }

        public static HttpListenerResponse WithCache(this HttpListenerResponse response, string cacheControl)
        {
            response.Headers.Add(HttpResponseHeader.CacheControl, cacheControl);
            return response;
        }

        /// <summary>
        /// Like WithCache, this returns the same response so header calls can be chained.
        /// </summary>
        public static HttpListenerResponse WithEntityTag(this HttpListenerResponse response, string tag)
        {
            response.Headers.Add(HttpResponseHeader.ETag, tag.Quotify());
            return response;
        }

        public static bool HasMatchingTag(this HttpListenerRequest request, string tag)
        {
            var ifNoneMatch = request.Headers["If-None-Match"];

            // Quotes are trimmed from both sides, so "abc" and abc match. The header is compared
            // as one value, so a header listing several tags matches none of them.
            return !string.IsNullOrWhiteSpace(ifNoneMatch) && tag.Trim('"') == ifNoneMatch.Trim('"');            
        }
    }
}
