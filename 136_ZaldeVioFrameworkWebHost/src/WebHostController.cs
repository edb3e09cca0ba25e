extern alias webapiformatting;
using System.Net;
using System.Net.Http;
using webapiformatting::System.Net.Http;
using System.Text;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.WebHost
{
    /// <summary>
    /// Base class of the controllers served by a plugin's web host (see PluginWebHostService).
    /// </summary>
    public abstract class WebHostController : ApiController
    {
        private const string JsonMediaType = "application/json";

        /// <summary>
        /// Creates a response for the current request. JSON objects and arrays are written by the
        /// plugins' own Newtonsoft.Json; any other value goes through content negotiation.
        /// </summary>
        [NonAction]
        protected HttpResponseMessage CreateResponse<T>(HttpStatusCode statusCode, T value)
        {
            var token = value as JToken;
            if (token == null)
            {
                return Request.CreateResponse(statusCode, value);
            }

            var response = Request.CreateResponse(statusCode);
            response.Content = new StringContent(token.ToString(), Encoding.UTF8, JsonMediaType);
            return response;
        }

        /// <summary>
        /// The MIME type registered for the file's extension, or the given default when the
        /// extension is unknown.
        /// </summary>
        [NonAction]
        protected static string GetMimeType(string fileName, string defaultMimeType)
        {
            var mimeType = MimeTypeUtils.GetMimeType(fileName);
            return mimeType == MimeTypeUtils.UnknownMimeType ? defaultMimeType : mimeType;
        }
    }
}
