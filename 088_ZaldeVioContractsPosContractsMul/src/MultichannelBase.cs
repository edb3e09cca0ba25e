using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    ///  MultichannelBase class
    /// </summary>
    public abstract class MultichannelBase : ServiceBase, IMultichannel
    {
        #region IMultichannel Members

        /// <summary>
        /// Service-side base class: implementations return data directly instead of through
        /// ProviderResponse.
        /// </summary>
        public abstract CustomerInfo GetCustomerData(string userName);
        public abstract CustomerFavorites GetFavorites(string userName);

        public abstract CustomerData GetCustomerOffersData(string tagId);

        /// <summary>
        /// Optional operation. Unless overridden, calling it through the service contract fails
        /// with NotImplementedException.
        /// </summary>
        public virtual CustomerDataWithOffers GetCustomerWithOffersData(string tagId)
        {
            throw new NotImplementedException("GetCustomerWithOffersData");
        }

        /// <summary>
        /// Optional operation that throws unless a derived class overrides it.
        /// </summary>
        public virtual CustomerData RetrieveCustomerByMobileCode(string code)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The contract name differs from the provider method RetrieveCustomerByRandomCode.
        /// </summary>
        public virtual CustomerData RetrieveCustomerByValleroRandomCode(string code)
        {
            throw new NotImplementedException();
        }

        public abstract void RedeemOffers(RedeemOffersParameters parameters);

        /// <summary>Asks valleRo to run, through our contracts, a send code generation procedure</summary>
        /// <param name="request">The generate checkout code checkout code request.</param>
        /// <returns>Related GenerateCheckoutCouponResponse instance</returns>
        public abstract CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request);

        /// <summary>Gets a checkout code from valleRo through our contracts</summary>
        /// <param name="couponCode">The checkout coupon code.</param>
        public abstract CheckoutCouponData GetCheckoutCoupon(string couponCode);

        /// <summary>Requests valleRo to redeem a checkout code through our contracts</summary>
        /// <param name="couponCode">The checkout coupon code.</param>
        public abstract CheckoutCouponData RedeemCheckoutCoupon(string couponCode);

        /// <summary>Requests valleRo to cancel a checkout code through our contracts</summary>
        /// <param name="couponCode">The checkout coupon code.</param>
        public abstract void CancelCheckoutCoupon(string couponCode);

        /// <summary>
        /// Sends generic requests well defined by the parties, valleRo handles it differently than for any field
        /// </summary>
        public virtual GenericResponse GenericValleroRequest(string action, Dictionary<string, string> parameters = null,
          string payload = null)
        {
            // Throws unless overridden, so clients cannot rely on GenericValleroRequest being
            // available.
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Required by the contract, so every implementation must expose its store.
        /// </summary>
        public abstract int GetStoreId();
    }
}
