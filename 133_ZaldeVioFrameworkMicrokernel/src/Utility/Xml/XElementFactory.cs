/*
 * Exported as IXElementFactory, so callers load XML through MEF-supplied code rather than calling
 * XElement.Load directly.
 */
using System.ComponentModel.Composition;
using System.Xml.Linq;

namespace ZaldeVio.Framework.Microkernel.Utility.Xml
{
    [Export(typeof (IXElementFactory))]
    public class XElementFactory : IXElementFactory
    {
        public XElement Load(string uri)
        {
            return XElement.Load(uri);
        }
    }
}
