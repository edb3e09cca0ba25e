/*
 * Holds a customer's id, name and favorites, and renders the favorites as XML for the
 * ValleroResult base. ToXml passes the list to GetFavorites, which builds one Favorite element per
 * entry and sends its products through GetFavProducts, which uses GetProducts for the Choices and
 * Customizations sublists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	[Serializable]
	[DataContract]
	public class CustomerFavorites : ValleroResult
	{
		/// <summary>
		/// Starts as an empty list, so ToXml on a new instance yields an empty CustomerFavorites
		/// element.
		/// </summary>
		private IList<Favorite> _favorites = new List<Favorite>();
		/// <summary>
		/// Gets or sets the customer identifier.
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the customer firstname.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the preferred favorites.
		/// </summary>
		[DataMember]
		public IList<Favorite> Favorites { get { return _favorites; } set { _favorites = value; } }

		/// <summary>
		/// Only the favorites are written; the customer's Id and Name do not appear in the XML.
		/// </summary>
		public override XElement ToXml()
		{
			return new XElement(
				"CustomerFavorites",
			    GetFavorites(_favorites)
				);
		}

		private object[] GetFavorites(IList<Favorite> favorites)
		{
			var result = new List<object>();

			foreach (var favorite in favorites)
			{
				result.Add(new XElement(
                "Favorite",
                new XAttribute("id", favorite.Id),
                favorite.Name != null ? new XAttribute("name", favorite.Name) : null,
                GetFavProducts(favorite.Products)));
            }
                
            return result.ToArray();
		}

        private object[] GetFavProducts(IList<ProductBase> products)
        {
            var result = new List<object>();
			foreach (var product in products)
			{
                result.Add(new XElement(
                    "Product",
                    new XAttribute("code", product.Code),
                    new XAttribute("quatity", product.Quantity),
                    product.Choices != null && product.Choices.Any() ? new XElement(GetProducts("Choices", product.Choices)) : null,
                    product.Customizations != null && product.Customizations.Any() ? new XElement(GetProducts("Customizations", product.Customizations)) : null));
					
			}
            return result.ToArray();
        }

        /// <summary>
        /// Writes only code and quantity for each product, so choices of a choice are not written.
        /// </summary>
        private XElement GetProducts(string name, IEnumerable<ProductBase> products)
        {
            var list = new List<XElement>();
            foreach (var product in products)
            {
                list.Add(new XElement(
                    "Product",
                    new XAttribute("code", product.Code),
                    new XAttribute("quatity", product.Quantity)));
            }
            return new XElement(name, list);
        }
	}
}
