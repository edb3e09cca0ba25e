/*
 * Try pattern: returns whether a build specification loaded from XML with an RSA key, passing the
 * result and any exception out.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Linq;
using ZaldeVio.Lib.BuildSpecification.Models;
using ZaldeVio.Lib.BuildSpecification.Services;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification
{
    public interface IBuildSpecificationFactory
    {
        bool TryLoadFromXml(
            XElement xElement,
            RSA key,
            out BuildSpecification buildSpecification,
            out Exception exception);
    }
}
