using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Offers;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Interface for channel providers.
    /// </summary>
    public interface IChannelProvider : IDisposable
    {
        /// <summary>
        /// Called when the channel provider is created, before being used by the router.
        /// </summary>
        /// <param name="parameters">Parameters from routing path plus router and current store info.</param>
        void Initialize(IDictionary<string, string> parameters);

        /// <summary>
        /// Retrieves a customer data.
        /// </summary>
        /// <param name="userName">The customer identifier.</param>
        /// <returns>The response containing the customer or null if not found.</returns>
        ProviderResponse<CustomerInfo> GetCustomerData(string userName);

        /// <summary>
        /// Retrieves a customer favorites.
        /// </summary>
        /// <param name="userName">The customer identifier.</param>
        /// <returns>The response containing the customer favorites or null if not found.</returns>
        ProviderResponse<CustomerFavorites> GetFavorites(string userName);

        /// <summary>
        /// Retrieves customer offers.
        /// </summary>
        /// <param name="tagId">The customer tag.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        ProviderResponse<CustomerData> GetCustomerOffersData(string tagId);

        /// <summary>
        /// Retrieves customer data from its mobile code.
        /// </summary>
        /// <param name="code">The customer mobile code.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        ProviderResponse<CustomerData> RetrieveCustomerByMobileCode(string code);

        /// <summary>
        /// Retrieves customer data from its random code.
        /// </summary>
        /// <param name="code">The customer random code.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        ProviderResponse<CustomerData> RetrieveCustomerByRandomCode(string code);

        /// <summary>
        /// Retrieves customer data and offers.
        /// </summary>
        /// <param name="tagId">The VALLERO web provider card id.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        ProviderResponse<CustomerDataWithOffers> GetCustomerWithOffersData(string tagId);

        /// <summary>
        /// Marks offers as redeemed.
        /// </summary>
        /// <param name="parameters">Redemption parameters.</param>
        ProviderResponse RedeemOffers(RedeemOffersParameters parameters);

        /// <summary>
        /// Generates a some checkout coupon and returns it charge
        /// </summary>
        /// <param name="request">Generate checkout coupon request data</param>
        /// <returns>The checkout coupon info</returns>
        ProviderResponse<CheckoutCouponData> GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request);

        /// <summary>
        /// Retrieves a checkout coupon and returns it charge
        /// </summary>
        /// <param name="couponCode">The checkoputCouponCode</param>
        /// <returns>The checkout coupon info</returns>
        ProviderResponse<CheckoutCouponData> GetCheckoutCoupon(string couponCode);

        /// <summary>
        /// Redeems a checkout coupon and returns it change
        /// </summary>
        /// <param name="couponCode">The checkoputCouponCode</param>
        /// <returns>The checkout coupon info</returns>
        ProviderResponse<CheckoutCouponData> RedeemCheckoutCoupon(string couponCode);

        /// <summary>
        /// Cancels a checkout coupon and returns it charge
        /// </summary>
        /// <param name="couponCode">The checkoputCouponCode</param>
        /// <returns>The checkout coupon info</returns>
        ProviderResponse CancelCheckoutCoupon(string couponCode);

        /// <summary>
        /// Sends generic requests well defined by the parties, valleRo handles it 
        /// differently than for any field
        /// </summary>
        /// <param name="action">The action for the generic request</param>
        /// <param name="parameters">The parameters for the generic request</param>
        /// <param name="payload">The payload for the genric request</param>
        ProviderResponse<GenericResponse> GenericRequest(string action, Dictionary<string, string> parameters =
          null, string payload = null);
    }
}
