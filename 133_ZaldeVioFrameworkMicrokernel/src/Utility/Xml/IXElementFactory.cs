/*
 * Loads an XElement from a URI string.
 */
using System.Xml.Linq;

namespace ZaldeVio.Framework.Microkernel.Utility.Xml
{
    public interface IXElementFactory
    {
        XElement Load(string uri);
    }
}
