/*
 * Exposes BuildSpecification.TryLoadFromXml to MEF as IBuildSpecificationFactory, passing the XML
 * element and RSA key straight through and returning its success flag, specification and exception
 * unchanged.
 */
using System.ComponentModel.Composition;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification {
    [Export(typeof(IBuildSpecificationFactory))]
    public class BuildSpecificationFactory : IBuildSpecificationFactory {
        public bool TryLoadFromXml(XElement xElement, RSA key, out ZaldeVio.Lib.BuildSpecification.Models.BuildSpecification buildSpecification, out System.Exception exception) {
            return ZaldeVio.Lib.BuildSpecification.Models.BuildSpecification.TryLoadFromXml(xElement, key, out buildSpecification, out exception);
        }
    }
}
