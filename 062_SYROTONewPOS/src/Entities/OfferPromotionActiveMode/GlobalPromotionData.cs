using System.Collections.Generic;
using System.Linq;
using System.Text;
using SYROTO.NewPOS.Entities;

namespace SYROTO.NewPOS.Entities.OfferPromotionActiveMode
{
    /// <summary>
    /// This class maintains the information on products which are promo products
    /// </summary>
    public class GlobalPromotionData
    {
        static GlobalPromotionData _instance;

        public static GlobalPromotionData Instance
        {
            get
            {
                // Created on first access, then shared.
                if (_instance == null)
                {
                    _instance = new GlobalPromotionData();
                }
                return _instance;
            }
        }

        private GlobalPromotionData()
        {

        }

        #region Fields

        List<PromoProductInformation> _globalPromoProductCollection = new List<PromoProductInformation>();

        #endregion

        /// <summary>
        /// This attribute maintaines the collection of all products 
        /// those have any offer type promotions or are offer products only.        
        /// </summary>
        public List<PromoProductInformation> GlobalPromoProductCollection
        {
            get { return _globalPromoProductCollection; }
            // Replaces the whole shared list for every caller.
            set { _globalPromoProductCollection = value; }
        }

        /// <summary>
        /// This attribute represent the comma separated value of the 
        /// Promotion types for which promotions are to be avalaialble.
        /// </summary>
        public string AvailablePromotionTypes { get; set; }

        public void AddPromoProductInformation(PromoProductInformation item, bool isPromotion)
        {
            // The match key depends on the flag: promotions match on PromotionId, offers on
            // OfferId. On a match only RejectionCause and ValidType are copied onto the first
            // listed entry, and the new item itself is not stored.
            var result = (isPromotion == true) ?
                GlobalPromoProductCollection.Where(p => p.ProductData.PromotionId == item.ProductData.PromotionId)
                : GlobalPromoProductCollection.Where(p => p.ProductData.OfferId == item.ProductData.OfferId);

            if (result.Any())
            {
                result.FirstOrDefault().ProductData.RejectionCause = item.ProductData.RejectionCause;
                result.FirstOrDefault().ValidType = item.ValidType;
            }
            else
            {
                GlobalPromoProductCollection.Add(item);
            }
        }


        /// <summary>
        /// Each entry gives "PromotionId;AllowedQty|" with a trailing bar. For example, ids 5 and 7
        /// with quantities 2 and 1 give "5;2|7;1|". An empty list gives an empty string.
        /// </summary>
        public string GetAllowedQuantity()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in GlobalPromoProductCollection)
            {
                sb.Append(item.ProductData.PromotionId);
                sb.Append(";");
                sb.Append(item.ProductData.AllowedQty);
                sb.Append("|");

            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns null when the collection has been set to null. Repeated ids are kept.
        /// </summary>
        public List<int> GetPromotionID()
        {
            if (GlobalPromoProductCollection != null)
                return GlobalPromoProductCollection.Where(x => x.ProductData.IsBarcodePromotion != true).Select(x => x.ProductData.PromotionId).ToList();
            else
                return null;
        }

    }
}
