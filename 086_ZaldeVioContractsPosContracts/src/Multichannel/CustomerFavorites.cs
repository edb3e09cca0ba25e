/*
 * Holds a customer's favorite lists and renders them as XML through ToXml, which
 * ValleroResult.WriteXml saves to a writer. GetFavorites turns each list into a Favorite element,
 * GetFavProducts turns each item into a Product element, and GetProducts writes choices and
 * customizations one level deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Represents the favorite lists of a customer.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustomerFavorites : ValleroResult
    {
        /// <summary>
        /// Starts as an empty list, so ToXml yields an empty CustomerFavorites element. If the
        /// setter assigns null, ToXml throws when it iterates.
        /// </summary>
        private IList<Favorite> _favorites = new List<Favorite>();

        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public IList<Favorite> Favorites
        {
            get { return _favorites; }
            set { _favorites = value; }
        }

        public override XElement ToXml()
        {
            var root = new XElement("CustomerFavorites", GetFavorites(_favorites));
            return root;
        }

        private object[] GetFavorites(IList<Favorite> favorites)
        {
            var items = new List<object>();
            foreach (var favorite in favorites)
            {
                // When Name is null the name attribute is omitted, because LINQ to XML ignores
                // null content. Each favorite's Products must be non-null, since GetFavProducts
                // iterates it.
                items.Add(new XElement("Favorite",
                    new XAttribute("id", favorite.Id),
                    favorite.Name != null ? new XAttribute("name", favorite.Name) : null,
                    GetFavProducts(favorite.Products)));
            }
            return items.ToArray();
        }

        private object[] GetFavProducts(IList<ProductBase> products)
        {
            var items = new List<object>();
            foreach (var product in products)
            {
                // Example: code 10, quantity 2 and one choice with code 20 and quantity 1 give
                // Product code="10" quatity="2" containing Choices with Product code="20"
                // quatity="1". Null or empty Choices and Customizations are left out.
                items.Add(new XElement("Product",
                    new XAttribute("code", product.Code),
                    new XAttribute("quatity", product.Quantity),
                    product.Choices != null && product.Choices.Any()
                        ? new XElement(GetProducts("Choices", product.Choices))
                        : null,
                    product.Customizations != null && product.Customizations.Any()
                        ? new XElement(GetProducts("Customizations", product.Customizations))
                        : null));
            }
            return items.ToArray();
        }

        private XElement GetProducts(string name, IEnumerable<ProductBase> products)
        {
            var items = new List<XElement>();
            foreach (var product in products)
            {
                // Only code and quantity are written here, so choices or customizations nested
                // inside a choice are dropped.
                items.Add(new XElement("Product",
                    new XAttribute("code", product.Code),
                    new XAttribute("quatity", product.Quantity)));
            }
            return new XElement(name, items);
        }
    }
}
