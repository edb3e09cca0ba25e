using System;
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Base class to be implemented by multichannel services
    /// </summary>
    public abstract class MultichannelBase : ServiceBase, IMultichannel
    {
        /// <summary>
        /// Returns details for a customer.
        /// </summary>
        /// <param name="userName">The customer's username.</param>
        /// <returns>A instance of <see cref="CustomerInfo"/>.</returns>
        public abstract CustomerInfo GetCustomerData (String userName);

        /// <summary>
        /// List all favorites for provided customer.
        /// </summary>
        /// <param name="userName">The customer username</param>
        /// <returns>An instance of <see cref="CustomerFavorites"/></returns>
        public abstract CustomerFavorites GetFavorites(string userName);

        /// <summary>
        /// Returns offers for a customer.
        /// </summary>
        /// <param name="tagId">The customer tagId.</param>
        /// <returns>A instance of <see cref="CustomerData"/>.</returns>
        public abstract CustomerData GetCustomerOffersData(String tagId);

        /// <summary>
        /// Returns Customer on Mobile Ordering search mode by physical code.
        /// </summary>
        /// <param name="code">physical code.</param>
        /// <returns>A instance of <see cref="CustomerData"/>.</returns>
        public virtual CustomerData RetrieveCustomerByMobileCode(String code)
        {
            // Optional operation: the base throws, so subclasses that expose mobile lookup must
            // override it.
            throw new NotImplementedException();
        }


        /// <summary>
        /// Returns Customer on Mobile Ordering search mode by VALLERO RandomCode.
        /// </summary>
        /// <param name="code">VALLERO RandomCode.</param>
        /// <returns>A instance of <see cref="CustomerData"/>.</returns>
        public virtual CustomerData RetrieveCustomerByValleroRandomCode(String code)
        {
            // Subclasses must override to support lookup by random code; otherwise clients get a
            // fault.
            throw new NotImplementedException();
        }

        
        /// <summary>
        /// Returns a generic response.
        /// </summary>
        /// <param name="action">Action to be executed.</param>
        /// <param name="parameters">Action parameters.</param>
        /// <param name="payload">Payload.</param>
        /// <returns>A instance of <see cref="GenericResponse"/>.</returns>
        public virtual GenericResponse GenericValleroRequest(String action, Dictionary<String,String> parameters = null, String payload = null)
        {
            // Throws unless overridden; parameters and payload may arrive as null.
            throw new NotImplementedException();
        }


        /// <summary>
        /// Returns offers for a customer.
        /// </summary>
        /// <param name="tagId">The customer tagId.</param>
        /// <returns>A instance of <see cref="CustomerDataWithOffers"/>.</returns>
        public virtual CustomerDataWithOffers GetCustomerWithOffersData(String tagId)
        {
            // The exception message names the operation, which helps tell which unimplemented call
            // was hit.
            throw new NotImplementedException("GetCustomerWithOffersData");
        }

        /// <summary>
        /// Redeem offers for a customer.
        /// </summary>
        /// <param name="parameters">The redeem parameters.</param>
        public abstract void RedeemOffers(RedeemOffersParameters parameters);

        /// <summary>
        /// Checkout coupon operations are abstract, so every multichannel service must implement
        /// all four.
        /// </summary>
        public abstract CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request);

        public abstract CheckoutCouponData GetCheckoutCoupon(String couponCode);

        public abstract CheckoutCouponData RedeemCheckoutCoupon(String couponCode);

        public abstract void CancelCheckoutCoupon(String couponCode);

        /// <summary>
        /// Identifies the store this service instance serves.
        /// </summary>
        public abstract Int32 GetStoreId();
    }
}
