using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using ZaldeVio.Contracts.Printer;
using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Framework.WebHost;

using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugin.Printer.Controllers
{
    /// <summary>
    /// Print binary controller.
    /// </summary>
    public class PrintBinaryController : WebHostController
    {
        /// <summary>
        /// Gets or sets the printer.
        /// </summary>
        [Import]
        public IPrinter Printer { get; set; }

        /// <summary>
        /// HTTP POST.
        /// </summary>
        /// <param name="wrapper">The printer parameter wrapper.</param>
        /// <returns>HTTP response message containing printer status or error.</returns>
        [HttpPost]
        public HttpResponseMessage Post(PrinterParameterWrapper wrapper)
        {
            try
            {
                // A null wrapper or null data ends in the catch below and is reported as a 500.
                var result = Printer.PrintBinary(wrapper.Base64Data);
                return Request.CreateResponse(HttpStatusCode.OK, JObject.FromObject(result));
            }
            catch (Exception e)
            {
                // Every failure, including bad input, maps to 500 with only the exception message;
                // the stack trace stays in the plugin log.
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, e.Message);
            }
        }
    }
}
