/*
 * Parses the Payload text that GetElement returns into a new XElement; malformed XML makes Parse
 * throw.
 */
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Helpers
{
    public class ZaldeVioMessageHelper
	{
        public static XElement GetPayload(XElement xElement)
        {
            return XElement.Parse(xElement.GetElement("Payload"));
        }
	}
}
