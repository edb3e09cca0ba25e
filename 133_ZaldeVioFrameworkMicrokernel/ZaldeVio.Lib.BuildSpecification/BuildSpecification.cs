using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;

namespace ZaldeVio.Lib.BuildSpecification.Models
{
    public enum ItemType
    {
        Package,
        Plugin,
        Driver
    }

    /// <summary>One delivered item: its kind, package name, version and the hash of its folder.</summary>
    public class Item
    {
        public ItemType Type { get; set; }
        public string Package { get; set; }
        public Version Version { get; set; }
        public string Hash { get; set; }
    }

    /// <summary>
    /// The product specification: the items a delivery holds. It is read from XML signed by the
    /// maker (an enveloped XML signature), e.g.
    /// <code>&lt;BuildSpecification&gt;&lt;Item type="Plugin" package="ZaldeVio.Plugin.Orb" version="1.0.0.0" hash="..."/&gt;&lt;Signature .../&gt;&lt;/BuildSpecification&gt;</code>
    /// A document whose signature does not verify with the given key is refused.
    /// </summary>
    public class BuildSpecification
    {
        public BuildSpecification(IEnumerable<Item> items)
        {
            Items = new ReadOnlyCollection<Item>(items.ToList());
        }

        public ReadOnlyCollection<Item> Items { get; private set; }

        public static bool TryLoadFromXml(XElement xElement, RSA key, out BuildSpecification buildSpecification, out Exception exception)
        {
            buildSpecification = null;
            exception = null;
            try
            {
                if (xElement == null) throw new ArgumentNullException("xElement");
                if (key == null) throw new ArgumentNullException("key");

                var document = new XmlDocument { PreserveWhitespace = true };
                using (var reader = xElement.CreateReader())
                {
                    document.Load(reader);
                }

                var signatureNode = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
                if (signatureNode == null) throw new CryptographicException("The build specification is not signed.");

                var signedXml = new SignedXml(document);
                signedXml.LoadXml(signatureNode);
                if (!signedXml.CheckSignature(key)) throw new CryptographicException("The signature of the build specification is invalid.");

                var items = xElement.Descendants("Item").Select(e => new Item
                {
                    Type = (ItemType)Enum.Parse(typeof(ItemType), (string)e.Attribute("type"), true),
                    Package = (string)e.Attribute("package"),
                    Version = Version.Parse((string)e.Attribute("version")),
                    Hash = (string)e.Attribute("hash")
                });
                buildSpecification = new BuildSpecification(items);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }
    }
}
