/*
 * Request body for the stop-platen endpoint, holding the keys of the proteins to stop.
 */
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.StopProtein
{
    public class StopPlatenWrapper
    {
        public string[] ProteinKey { get; set; }
    }
}
