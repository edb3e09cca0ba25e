/*
 * Builds the list of offered promotions, either from pipe-separated text or from an XML element,
 * or wraps a single given product.
 */
using System;
using System.Linq;
using System.Web;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities.Products;
using System.Xml.Linq;
namespace SYROTO.NewPOS.Events
{
    public class CouponEventArgs : KioskEventArgs
    {
        public System.Collections.Generic.List<SYROTO.NewPOS.Entities.Products.PromoProduct> AvailableProducts { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Constructor for promotions
        /// </summary>
        public CouponEventArgs(string promotionsData, string syncMessageID, string title)
        {
            // Each part becomes a PromoProduct numbered from 1 by its position, and invalid ones
            // are dropped afterwards, so the numbers can have gaps. Example: "a|b|c" with b
            // invalid keeps entries 1 and 3.
            string[] availableProducts = promotionsData.Split('|');
            AvailableProducts = availableProducts.Select((promo, index) => new PromoProduct(promo, index + 1)).Where(promo => promo.IsValid).ToList();
            // The title's escape sequences are turned into real characters here.
            this.Title = FormatHelper.TranslateSymbols(title);
            this.SyncMessageID = syncMessageID;
        }

        /// <summary>
        /// Constructor for promotions request
        /// </summary>
        public CouponEventArgs(XElement element)
        {
            string value = (string)element.Attribute("Value");

            // Without a Value attribute AvailableProducts stays null instead of becoming an empty
            // list.
            if (value != null)
            {
                string[] availableProducts = value.Split('|') ;
                AvailableProducts = availableProducts.Select((promo, index) => new PromoProduct(promo, index + 1)).Where(promo => promo.IsValid).ToList();
            }
        }

        public CouponEventArgs(PromoProduct productInfo)
        {
            AvailableProducts = new System.Collections.Generic.List<PromoProduct>();
            AvailableProducts.Add(productInfo);

        }

    }
}
